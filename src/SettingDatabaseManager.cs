/*
 * Stores game settings as named rows of a SQLite table called Settings in an Unlucky.db file under
 * the game's data folder, with reader and writer methods for each setting name. Start builds the
 * connection string that every other method uses, so no reader or writer works until Start has
 * run. Each call opens its own connection, runs one statement filtered by SettingName and disposes
 * the connection, so no connection is shared between calls. Writers pass their value through a
 * shared helper that turns it into an invariant-culture string parameter, and readers take the
 * stored value back as text and parse it into a float or an int.
 */
using UnityEngine;
using System.IO;
using System.Data;
using System.Globalization;
using Mono.Data.Sqlite;

/// <summary>
/// Being a MonoBehaviour, it runs only while attached to a GameObject, and Unity calls its Start
/// method before the first frame.
/// </summary>
public class SettingDatabaseManager : MonoBehaviour
{
    /// <summary>
    /// Null until Start runs; every method hands it to a new SqliteConnection.
    /// </summary>
    private string connectionString;

    // Start is called before the first frame update
    void Start()
    {
        // The "URI=file:" prefix is the Mono.Data.Sqlite form for a file path, and
        // Application.dataPath differs between the editor and built players, so the database file
        // has to be present at that location for each build.
        connectionString = "URI=file:" + Application.dataPath + "/Unlucky.db"; //Path to database
        Debug.Log(connectionString);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private static void AddValueParameter(IDbCommand cmd, object value)
    {
        IDbDataParameter parameter = cmd.CreateParameter();
        // Every writer's SQL refers to @value, so this name must match it exactly.
        parameter.ParameterName = "@value";
        // Invariant culture keeps a decimal point whatever the system locale, so 0.5f becomes
        // "0.5" rather than "0,5", which is what the InvariantCulture parse in the float readers
        // expects.
        parameter.Value = System.Convert.ToString(value, CultureInfo.InvariantCulture);
        cmd.Parameters.Add(parameter);
    }

    /// <summary>
    /// Logs column index 1 of every Settings row, read as a string; it is private and no other
    /// method in this class calls it.
    /// </summary>
    void GetSettings() //Tests reading from table Settings
    {
        using (IDbConnection dbConnection = new SqliteConnection(connectionString))
        {
            dbConnection.Open(); //Open connection to the database.
            using (IDbCommand dbCmd = dbConnection.CreateCommand())
            {
                string sqlQuery = "SELECT * FROM Settings";
                dbCmd.CommandText = sqlQuery;
                using (IDataReader reader = dbCmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        Debug.Log(reader.GetString(1));
                    }
                    dbConnection.Close();
                    reader.Close();
                }
            }
        }
    }

    /// <summary>
    /// Writes the literal 0.5 straight into the SQL instead of using AddValueParameter. If no Sound
    /// row exists, the UPDATE changes nothing and raises no error.
    /// </summary>
    public void ResetSettingSound()
    {
        using (IDbConnection dbConnection = new SqliteConnection(connectionString))
        {
            dbConnection.Open(); //Open connection to the database.
            using (IDbCommand cmd = dbConnection.CreateCommand())
            {
                string sqlQuery = "UPDATE Settings SET SettingValue = 0.5 WHERE SettingName = 'Sound'";
                cmd.CommandText = sqlQuery;
                // ExecuteScalar is used here only to run the UPDATE; its return value is
                // discarded.
                cmd.ExecuteScalar();
                dbConnection.Close();
                Debug.Log("!!!!!!!!!!!!! ZRESETOWANO SOUNDS w Settings");
            }
        }
    }

    /// <summary>
    /// Same reset pattern as ResetSettingSound, putting 0.5 on the Dialogue row only.
    /// </summary>
    public void ResetSettingDialogue()
    {
        using (IDbConnection dbConnection = new SqliteConnection(connectionString))
        {
            dbConnection.Open(); //Open connection to the database.
            using (IDbCommand cmd = dbConnection.CreateCommand())
            {
                string sqlQuery = "UPDATE Settings SET SettingValue = 0.5 WHERE SettingName = 'Dialogue'";
                cmd.CommandText = sqlQuery;
                cmd.ExecuteScalar();
                dbConnection.Close();
                Debug.Log("!!!!!!!!!!!!!!! ZRESETOWANO DIALOGUE w Settings");
            }
        }
    }

    /// <summary>
    /// Brightness resets to 0.44, unlike the 0.5 used for Sound and Dialogue.
    /// </summary>
    public void ResetSettingBrightness()
    {
        using (IDbConnection dbConnection = new SqliteConnection(connectionString))
        {
            dbConnection.Open(); //Open connection to the database.
            using (IDbCommand cmd = dbConnection.CreateCommand())
            {
                string sqlQuery = "UPDATE Settings SET SettingValue = 0.44 WHERE SettingName = 'Brightness'";
                cmd.CommandText = sqlQuery;
                cmd.ExecuteScalar();
                dbConnection.Close();
                Debug.Log("!!!!!!!!!!!!!! ZRESETOWANO BRIGHTNESS w Settings");
            }
        }
    }

    /// <summary>
    /// Reads the Brightness row as a float. If no row matches, ExecuteScalar returns null and the
    /// ToString call throws NullReferenceException, so the row must already exist; if several
    /// match, only the first row's value is used.
    /// </summary>
    public float GetSettingBrightness()
    {
        float value = 0;
        using (IDbConnection dbConnection = new SqliteConnection(connectionString))
        {
            dbConnection.Open(); //Open connection to the database.
            using (IDbCommand cmd = dbConnection.CreateCommand())
            {
                string sqlQuery = string.Format("SELECT SettingValue FROM Settings WHERE SettingName = 'Brightness'");
                cmd.CommandText = sqlQuery;

                string prepSettingValue = cmd.ExecuteScalar().ToString();

                // A stored "0.44" parses to 0.44 in any locale, mirroring how AddValueParameter
                // wrote it; text that is not a number makes float.Parse throw FormatException.
                value = float.Parse(prepSettingValue, CultureInfo.InvariantCulture);

                dbConnection.Close();

                Debug.Log("BRIGHTNESS USTAWIONO NA: " + value);
            }
        }
        return value;
    }

    /// <summary>
    /// Same read path as GetSettingBrightness, for the Sound row.
    /// </summary>
    public float GetSettingSound()
    {
        float value = 0;
        using (IDbConnection dbConnection = new SqliteConnection(connectionString))
        {
            dbConnection.Open(); //Open connection to the database.
            using (IDbCommand cmd = dbConnection.CreateCommand())
            {
                string sqlQuery = string.Format("SELECT SettingValue FROM Settings WHERE SettingName = 'Sound'");
                cmd.CommandText = sqlQuery;

                string prepSettingValue = cmd.ExecuteScalar().ToString();

                value = float.Parse(prepSettingValue, CultureInfo.InvariantCulture);

                dbConnection.Close();

                Debug.Log("SOUND USTAWIONO NA: " + value);
            }
        }
        return value;
    }

    /// <summary>
    /// Reads the Resolution row as an int; the same missing-row NullReferenceException applies as
    /// in the float readers.
    /// </summary>
    public int GetSettingResolution()
    {
        int value = 0;
        using (IDbConnection dbConnection = new SqliteConnection(connectionString))
        {
            dbConnection.Open(); //Open connection to the database.
            using (IDbCommand cmd = dbConnection.CreateCommand())
            {
                string sqlQuery = string.Format("SELECT SettingValue FROM Settings WHERE SettingName = 'Resolution'");
                cmd.CommandText = sqlQuery;

                string prepSettingValue = cmd.ExecuteScalar().ToString();

                // int.Parse accepts only a whole number: a stored "2" gives 2, but "2.5" or "0.5"
                // throws FormatException, so this row must only ever be written by the int setter.
                value = int.Parse(prepSettingValue);

                dbConnection.Close();

                Debug.Log("RESOLUTION USTAWIONO NA: " + value);
            }
        }
        return value;
    }


    /// <summary>
    /// Same int read path as GetSettingResolution, for the Quality row.
    /// </summary>
    public int GetSettingQuality()
    {
        int value = 0;
        using (IDbConnection dbConnection = new SqliteConnection(connectionString))
        {
            dbConnection.Open(); //Open connection to the database.
            using (IDbCommand cmd = dbConnection.CreateCommand())
            {
                string sqlQuery = string.Format("SELECT SettingValue FROM Settings WHERE SettingName = 'Quality'");
                cmd.CommandText = sqlQuery;

                string prepSettingValue = cmd.ExecuteScalar().ToString();

                value = int.Parse(prepSettingValue);

                dbConnection.Close();

                Debug.Log("QUALITY USTAWIONO NA: " + value);
            }
        }
        return value;
    }

    /// <summary>
    /// Same int read path, for the ScreenMode row.
    /// </summary>
    public int GetSettingScreenMode()
    {
        int value = 0;
        using (IDbConnection dbConnection = new SqliteConnection(connectionString))
        {
            dbConnection.Open(); //Open connection to the database.
            using (IDbCommand cmd = dbConnection.CreateCommand())
            {
                string sqlQuery = string.Format("SELECT SettingValue FROM Settings WHERE SettingName = 'ScreenMode'");
                cmd.CommandText = sqlQuery;

                string prepSettingValue = cmd.ExecuteScalar().ToString();

                value = int.Parse(prepSettingValue);

                dbConnection.Close();

                Debug.Log("SCREEN MODE USTAWIONO NA: " + value);
            }
        }
        return value;
    }

    /// <summary>
    /// Same int read path, for the Language row.
    /// </summary>
    public int GetSettingLanguage()
    {
        int value = 0;
        using (IDbConnection dbConnection = new SqliteConnection(connectionString))
        {
            dbConnection.Open(); //Open connection to the database.
            using (IDbCommand cmd = dbConnection.CreateCommand())
            {
                string sqlQuery = string.Format("SELECT SettingValue FROM Settings WHERE SettingName = 'Language'");
                cmd.CommandText = sqlQuery;

                string prepSettingValue = cmd.ExecuteScalar().ToString();

                value = int.Parse(prepSettingValue);

                dbConnection.Close();

                Debug.Log("QUALITY USTAWIONO NA: " + value);
            }
        }
        return value;
    }

    /// <summary>
    /// Same int read path, for the VoiceActing row.
    /// </summary>
    public int GetSettingVoiceActing()
    {
        int value = 0;
        using (IDbConnection dbConnection = new SqliteConnection(connectionString))
        {
            dbConnection.Open(); //Open connection to the database.
            using (IDbCommand cmd = dbConnection.CreateCommand())
            {
                string sqlQuery = string.Format("SELECT SettingValue FROM Settings WHERE SettingName = 'VoiceActing'");
                cmd.CommandText = sqlQuery;

                string prepSettingValue = cmd.ExecuteScalar().ToString();

                value = int.Parse(prepSettingValue);

                dbConnection.Close();

                Debug.Log("VOICE ACTING USTAWIONO NA: " + value);
            }
        }
        return value;
    }
    /// <summary>
    /// Float reader for the Dialogue row, parsed with InvariantCulture like Brightness and Sound,
    /// so values written by SetSettingDialogue or ResetSettingDialogue read back unchanged.
    /// </summary>
    public float GetSettingDialogue()
    {
        float value = 0;
        using (IDbConnection dbConnection = new SqliteConnection(connectionString))
        {
            dbConnection.Open(); //Open connection to the database.
            using (IDbCommand cmd = dbConnection.CreateCommand())
            {
                string sqlQuery = string.Format("SELECT SettingValue FROM Settings WHERE SettingName = 'Dialogue'");
                cmd.CommandText = sqlQuery;

                string prepSettingValue = cmd.ExecuteScalar().ToString();

                value = float.Parse(prepSettingValue, CultureInfo.InvariantCulture);

                dbConnection.Close();

                Debug.Log("DIALOGUE USTAWIONO NA: " + value);
            }
        }
        return value;
    }

    /// <summary>
    /// Writes the given float into the Dialogue row; for example, 0.75f is stored as "0.75" and
    /// GetSettingDialogue returns 0.75.
    /// </summary>
    public void SetSettingDialogue(float dialogue)
    {
        using (IDbConnection dbConnection = new SqliteConnection(connectionString))
        {
            dbConnection.Open(); //Open connection to the database.
            using (IDbCommand cmd = dbConnection.CreateCommand())
            {
                string sqlQuery = "UPDATE Settings SET SettingValue = @value WHERE SettingName = 'Dialogue'";
                cmd.CommandText = sqlQuery;
                // The parameter has to be attached before ExecuteScalar, because the command text
                // refers to @value and cannot run without it.
                AddValueParameter(cmd, dialogue);
                cmd.ExecuteScalar();
                dbConnection.Close();
                Debug.Log("!!!!!!!!!  USTAWIONO DIALOGUE W DB NA: " + dialogue);
            }
        }
    }

    /// <summary>
    /// Writes an int into the VoiceActing row; ints pass through AddValueParameter as plain digits,
    /// such as 1 becoming "1".
    /// </summary>
    public void SetSettingVoiceActing(int voiceActing)
    {
        using (IDbConnection dbConnection = new SqliteConnection(connectionString))
        {
            dbConnection.Open(); //Open connection to the database.
            using (IDbCommand cmd = dbConnection.CreateCommand())
            {
                string sqlQuery = "UPDATE Settings SET SettingValue = @value WHERE SettingName = 'VoiceActing'";
                cmd.CommandText = sqlQuery;
                AddValueParameter(cmd, voiceActing);
                cmd.ExecuteScalar();
                dbConnection.Close();
                Debug.Log("!!!!!!!!! USTAWIONO VOICE ACTING W DB NA: " + voiceActing);
            }
        }
    }


    /// <summary>
    /// Float writer for the Sound row, the counterpart of GetSettingSound.
    /// </summary>
    public void SetSettingSound(float sound)
    {
        using (IDbConnection dbConnection = new SqliteConnection(connectionString))
        {
            dbConnection.Open(); //Open connection to the database.
            using (IDbCommand cmd = dbConnection.CreateCommand())
            {
                string sqlQuery = "UPDATE Settings SET SettingValue = @value WHERE SettingName = 'Sound'";
                cmd.CommandText = sqlQuery;
                AddValueParameter(cmd, sound);
                cmd.ExecuteScalar();
                dbConnection.Close();
                Debug.Log("!!!!!!!!! USTAWIONO SOUND W DB NA: " + sound);
            }
        }
    }

    /// <summary>
    /// Int writer for the Resolution row; the stored digits are what GetSettingResolution's
    /// int.Parse reads back.
    /// </summary>
    public void SetSettingResolution(int resolution)
    {
        using (IDbConnection dbConnection = new SqliteConnection(connectionString))
        {
            dbConnection.Open(); //Open connection to the database.
            using (IDbCommand cmd = dbConnection.CreateCommand())
            {
                string sqlQuery = "UPDATE Settings SET SettingValue = @value WHERE SettingName = 'Resolution'";
                cmd.CommandText = sqlQuery;
                AddValueParameter(cmd, resolution);
                cmd.ExecuteScalar();
                dbConnection.Close();
                Debug.Log("!!!!!!!!!!!!!! USTAWIONO RESOLUTION W DB NA: " + resolution);
            }
        }
    }

    /// <summary>
    /// Int writer for the Quality row.
    /// </summary>
    public void SetSettingQuality(int quality)
    {
        using (IDbConnection dbConnection = new SqliteConnection(connectionString))
        {
            dbConnection.Open(); //Open connection to the database.
            using (IDbCommand cmd = dbConnection.CreateCommand())
            {
                string sqlQuery = "UPDATE Settings SET SettingValue = @value WHERE SettingName = 'Quality'";
                cmd.CommandText = sqlQuery;
                AddValueParameter(cmd, quality);
                cmd.ExecuteScalar();
                dbConnection.Close();
                Debug.Log("!!!!!!!!!!! USTAWIONO QUALITY W DB NA: " + quality);
            }
        }
    }

    /// <summary>
    /// Int writer for the ScreenMode row.
    /// </summary>
    public void SetSettingScreenMode(int screenMode)
    {
        using (IDbConnection dbConnection = new SqliteConnection(connectionString))
        {
            dbConnection.Open(); //Open connection to the database.
            using (IDbCommand cmd = dbConnection.CreateCommand())
            {
                string sqlQuery = "UPDATE Settings SET SettingValue = @value WHERE SettingName = 'ScreenMode'";
                cmd.CommandText = sqlQuery;
                AddValueParameter(cmd, screenMode);
                cmd.ExecuteScalar();
                dbConnection.Close();
                Debug.Log("!!!!!!!!!!! USTAWIONO QUALITY W DB NA: " + screenMode);
            }
        }
    }


    /// <summary>
    /// Int writer for the Language row.
    /// </summary>
    public void SetSettingLanguage(int language)
    {
        using (IDbConnection dbConnection = new SqliteConnection(connectionString))
        {
            dbConnection.Open(); //Open connection to the database.
            using (IDbCommand cmd = dbConnection.CreateCommand())
            {
                string sqlQuery = "UPDATE Settings SET SettingValue = @value WHERE SettingName = 'Language'";
                cmd.CommandText = sqlQuery;
                AddValueParameter(cmd, language);
                cmd.ExecuteScalar();
                dbConnection.Close();
                Debug.Log("!!!!!!!!!!! USTAWIONO LANGUAGE W DB NA: " + language);
            }
        }
    }

    /// <summary>
    /// Float writer for the Brightness row; ResetSettingBrightness later puts it back to 0.44.
    /// </summary>
    public void SetSettingBrightness(float brightness)
    {
        using (IDbConnection dbConnection = new SqliteConnection(connectionString))
        {
            dbConnection.Open(); //Open connection to the database.
            using (IDbCommand cmd = dbConnection.CreateCommand())
            {
                string sqlQuery = "UPDATE Settings SET SettingValue = @value WHERE SettingName = 'Brightness'";
                cmd.CommandText = sqlQuery;
                AddValueParameter(cmd, brightness);
                cmd.ExecuteScalar();
                dbConnection.Close();
                Debug.Log("!!!!!!!!!!! USTAWIONO BRIGHTNESS W DB NA: " + brightness);
            }
        }
    }

    /// <summary>
    /// Int writer for the EndGame row, read back by GetSettingEndGame.
    /// </summary>
    public void SetSettingEndGame(int endGame)
    {
        using (IDbConnection dbConnection = new SqliteConnection(connectionString))
        {
            dbConnection.Open(); //Open connection to the database.
            using (IDbCommand cmd = dbConnection.CreateCommand())
            {
                string sqlQuery = "UPDATE Settings SET SettingValue = @value WHERE SettingName = 'EndGame'";
                cmd.CommandText = sqlQuery;
                AddValueParameter(cmd, endGame);
                cmd.ExecuteScalar();
                dbConnection.Close();
                Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!!! USTAWIONO END GAME W DB NA: " + endGame);
            }
        }

    }

    public int GetSettingEndGame()
    {
        // Left without a starting value, unlike the other readers; definite assignment still
        // holds, because the parse below either assigns value or throws before the return.
        int value;
        using (IDbConnection dbConnection = new SqliteConnection(connectionString))
        {
            dbConnection.Open(); //Open connection to the database.
            using (IDbCommand cmd = dbConnection.CreateCommand())
            {
                string sqlQuery = string.Format("SELECT SettingValue FROM Settings WHERE SettingName = 'EndGame'");
                cmd.CommandText = sqlQuery;

                string prepSettingValue = cmd.ExecuteScalar().ToString();

                value = int.Parse(prepSettingValue);

                dbConnection.Close();

                Debug.Log("!!!!!!!!!!!!!!!!!!!!!! POBRANO Z BAZY END GAME: " + value);
            }
        }
        return value;
    }
}
