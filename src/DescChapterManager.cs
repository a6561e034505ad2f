using UnityEngine;
using System;
using System.Data;
using Mono.Data.Sqlite;

/// <summary>
/// DescChapters table of Unlucky.db: the journal's notes, one row per (chapter, queue) with its GUI
/// key and whether it is active.
/// </summary>
public class DescChapterManager : MonoBehaviour
{
    private string connectionString;

    void Awake()
    {
        connectionString = "URI=file:" + Application.dataPath + "/Unlucky.db"; //Path to database
    }

    private static void AddParameter(IDbCommand cmd, string name, object value)
    {
        IDbDataParameter parameter = cmd.CreateParameter();
        parameter.ParameterName = name;
        parameter.Value = value;
        cmd.Parameters.Add(parameter);
    }

    public void ChangeIsActiveDescChapter(int chapter, int queue)
    {
        using (IDbConnection dbConnection = new SqliteConnection(connectionString))
        {
            dbConnection.Open();
            using (IDbCommand cmd = dbConnection.CreateCommand())
            {
                cmd.CommandText = "UPDATE DescChapters SET IsActive = 1 WHERE ChapterID = @chapter AND DescQueue = @queue";
                AddParameter(cmd, "@chapter", chapter);
                AddParameter(cmd, "@queue", queue);
                cmd.ExecuteNonQuery();
                dbConnection.Close();
            }
        }
    }

    /// <summary>
    /// Number of notes in the table; the journal asks for every queue up to it in each chapter.
    /// </summary>
    public int DescriptionChaptersCount()
    {
        int value;
        using (IDbConnection dbConnection = new SqliteConnection(connectionString))
        {
            dbConnection.Open();
            using (IDbCommand cmd = dbConnection.CreateCommand())
            {
                cmd.CommandText = "SELECT COUNT(*) FROM DescChapters";
                value = Convert.ToInt32(cmd.ExecuteScalar());
                dbConnection.Close();
            }
        }
        return value;
    }

    /// <summary>
    /// GUI key of the note; empty when the pair has no row.
    /// </summary>
    public string GetDescChapterPerChapter(int chapter, int queue)
    {
        string value;
        using (IDbConnection dbConnection = new SqliteConnection(connectionString))
        {
            dbConnection.Open();
            using (IDbCommand cmd = dbConnection.CreateCommand())
            {
                cmd.CommandText = "SELECT DescText FROM DescChapters WHERE ChapterID = @chapter AND DescQueue = @queue";
                AddParameter(cmd, "@chapter", chapter);
                AddParameter(cmd, "@queue", queue);
                value = Convert.ToString(cmd.ExecuteScalar());
                dbConnection.Close();
            }
        }
        return value;
    }

    /// <summary>
    /// False when the pair has no row.
    /// </summary>
    public bool CheckDescChapterIsActive(int chapter, int queue)
    {
        int value;
        using (IDbConnection dbConnection = new SqliteConnection(connectionString))
        {
            dbConnection.Open();
            using (IDbCommand cmd = dbConnection.CreateCommand())
            {
                cmd.CommandText = "SELECT IsActive FROM DescChapters WHERE ChapterID = @chapter AND DescQueue = @queue";
                AddParameter(cmd, "@chapter", chapter);
                AddParameter(cmd, "@queue", queue);
                value = Convert.ToInt32(cmd.ExecuteScalar());
                dbConnection.Close();
            }
        }
        return value == 1;
    }
}
