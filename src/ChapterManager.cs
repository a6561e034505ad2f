using UnityEngine;
using System;
using System.Data;
using Mono.Data.Sqlite;

/// <summary>
/// Chapters table of Unlucky.db: one row per chapter with its GUI name key and its reached flag.
/// </summary>
public class ChapterManager : MonoBehaviour
{
    private string connectionString;

    // Set in Awake so that every Start (menu, loader, title card) can already read chapters.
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

    /// <summary>
    /// Number of the highest chapter reached, 0 when none is.
    /// </summary>
    public int ChaptersCount()
    {
        int value;
        using (IDbConnection dbConnection = new SqliteConnection(connectionString))
        {
            dbConnection.Open();
            using (IDbCommand cmd = dbConnection.CreateCommand())
            {
                cmd.CommandText = "SELECT COALESCE(MAX(ChapterID), 0) FROM Chapters WHERE IsFinish = 1";
                value = Convert.ToInt32(cmd.ExecuteScalar());
                dbConnection.Close();
            }
        }
        return value;
    }

    /// <summary>
    /// GUI key of the chapter's name; empty for a chapter that has no row.
    /// </summary>
    public string GetChapterName(int chapter)
    {
        string value;
        using (IDbConnection dbConnection = new SqliteConnection(connectionString))
        {
            dbConnection.Open();
            using (IDbCommand cmd = dbConnection.CreateCommand())
            {
                cmd.CommandText = "SELECT ChapterName FROM Chapters WHERE ChapterID = @chapter";
                AddParameter(cmd, "@chapter", chapter);
                value = Convert.ToString(cmd.ExecuteScalar());
                dbConnection.Close();
            }
        }
        return value;
    }

    public void ResetChapterIsFinish(int chapter)
    {
        SetChapterIsFinish(chapter, 0);
    }

    public void UpdateChapterIsFinish(int chapter)
    {
        SetChapterIsFinish(chapter, 1);
    }

    // A chapter without a row (e.g. 0) changes nothing.
    private void SetChapterIsFinish(int chapter, int isFinish)
    {
        using (IDbConnection dbConnection = new SqliteConnection(connectionString))
        {
            dbConnection.Open();
            using (IDbCommand cmd = dbConnection.CreateCommand())
            {
                cmd.CommandText = "UPDATE Chapters SET IsFinish = @isFinish WHERE ChapterID = @chapter";
                AddParameter(cmd, "@isFinish", isFinish);
                AddParameter(cmd, "@chapter", chapter);
                cmd.ExecuteNonQuery();
                dbConnection.Close();
            }
        }
    }
}
