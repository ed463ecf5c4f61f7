using System;
using System.Collections.Generic;
using Microsoft.Data.Sqlite;

namespace WedgeShots
{
    /// <summary>
    /// Access to wedge_shots.db in the settings folder. READ_DATA_TABLE and SPECIFIED_DATA_TABLE
    /// rows are ID, DATE_TIME, DATA, IMAGE1..IMAGE20; USER_TABLE rows are ID, USER_ID, PASSWORD,
    /// USER_TYPE ("OWNER" or "SUB").
    /// </summary>
    class DBUtil
    {
        public const string DATE_TIME_FORMAT = "yyyy/MM/dd HH:mm:ss";
        public const int IMAGE_COUNT = 20;

        private static SqliteConnection Open()
        {
            // The settings path holds a backslash, which the native library would keep in a name.
            string path = MyAppSettings.GetSettingPathCombineFileName("wedge_shots.db").Replace('\\', System.IO.Path.DirectorySeparatorChar);
            SqliteConnection connection = new SqliteConnection("Data Source=" + path);
            connection.Open();
            return connection;
        }

        /// <summary>
        /// The values are bound in order as @p0, @p1, ...
        /// </summary>
        private static SqliteCommand Command(SqliteConnection connection, string sql, object[] values)
        {
            SqliteCommand command = connection.CreateCommand();
            command.CommandText = sql;
            for (int i = 0; i < values.Length; i++)
            {
                command.Parameters.AddWithValue("@p" + i, values[i]);
            }
            return command;
        }

        private static int Execute(string sql, params object[] values)
        {
            using (SqliteConnection connection = Open())
            using (SqliteCommand command = Command(connection, sql, values))
            {
                return command.ExecuteNonQuery();
            }
        }

        private static string[][] Select(string sql, params object[] values)
        {
            List<string[]> rows = new List<string[]>();
            using (SqliteConnection connection = Open())
            using (SqliteCommand command = Command(connection, sql, values))
            {
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        string[] row = new string[reader.FieldCount];
                        for (int i = 0; i < row.Length; i++)
                        {
                            row[i] = reader.GetValue(i).ToString();
                        }
                        rows.Add(row);
                    }
                }
            }
            return rows.ToArray();
        }

        /// <summary>
        /// One record with the current date and time; picture slots past the list stay empty.
        /// </summary>
        public static void InsertData(string tableName, string data, List<string> imageList)
        {
            object[] values = new object[IMAGE_COUNT + 2];
            values[0] = DateTime.Now.ToString(DATE_TIME_FORMAT);
            values[1] = data;
            string names = "";
            for (int i = 0; i < IMAGE_COUNT; i++)
            {
                values[i + 2] = i < imageList.Count ? imageList[i] : "";
                names += ", @p" + (i + 2);
            }
            Execute("INSERT INTO " + tableName + " VALUES (NULL, @p0, @p1" + names + ")", values);
        }

        /// <summary>
        /// Records older than savePeriod days, oldest first.
        /// </summary>
        public static string[][] SelectDeleteArray(string tableName, int savePeriod)
        {
            return Select("SELECT * FROM " + tableName + " WHERE DATE_TIME < @p0 ORDER BY ID",
                DateTime.Now.AddDays(-savePeriod).ToString(DATE_TIME_FORMAT));
        }

        /// <summary>
        /// Every row of the table, newest first.
        /// </summary>
        public static string[][] SelectDataArray(string tableName)
        {
            return Select("SELECT * FROM " + tableName + " ORDER BY ID DESC");
        }

        public static void DeleteData(string tableName, string key)
        {
            Execute("DELETE FROM " + tableName + " WHERE ID = @p0", key);
        }

        /// <summary>
        /// The owner's row, or an empty array while no owner is registered.
        /// </summary>
        public static string[] SelectLoginOwnerData(string tableName)
        {
            string[][] rows = Select("SELECT * FROM " + tableName + " WHERE USER_TYPE = 'OWNER'");
            return rows.Length == 0 ? new string[] { } : rows[0];
        }

        /// <summary>
        /// Adds a user; false when the ID is already taken.
        /// </summary>
        public static bool InsertUser(string tableName, string userId, string passwordHash, string userType)
        {
            return Execute("INSERT OR IGNORE INTO " + tableName + " (USER_ID, PASSWORD, USER_TYPE) VALUES (@p0, @p1, @p2)",
                userId, passwordHash, userType) == 1;
        }
    }
}
