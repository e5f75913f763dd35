using System;

using SQLite;
using System.IO;

namespace GalviZa.DB
{
    public static class SQLConstants
    {
        /// <summary>
        /// The database file sits in the app's local data folder, under the path given by
        /// DatabasePath.
        /// </summary>
        public const string DatabaseFilename = "TMDB.db3";

        /// <summary>
        /// Opening with Create makes a missing file on first launch. SharedCache lets connections
        /// share one cache.
        /// </summary>
        public const SQLite.SQLiteOpenFlags Flags =
            // open the database in read/write mode
            SQLite.SQLiteOpenFlags.ReadWrite |
            // create the database if it doesn't exist
            SQLite.SQLiteOpenFlags.Create |
            // enable multi-threaded database access
            SQLite.SQLiteOpenFlags.SharedCache;

        public static string DatabasePath =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), DatabaseFilename);
    }
}
