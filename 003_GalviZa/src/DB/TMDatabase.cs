/*
 * Stores quiz items, quiz builder categories and items, and content entries in one local SQLite
 * file, with a full-text table for content. All instances share one lazily opened connection and a
 * static initialized flag. The constructor starts table creation without awaiting it, so callers
 * that need the tables can poll IsInitialized. Lookups by ID, category or parent build their SQL
 * from numbers, while difficulty, slug and search text are passed as bound parameters. Each Save
 * method counts the rows with the item's ID, then updates the existing row or inserts a new one.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using SQLite;
using System.Threading.Tasks;
using GalviZa.Objects;
using GalviZa.Helpers;
using Xamarin.Essentials;

namespace GalviZa.DB
{
    public class TMDatabase
    {
        /// <summary>
        /// Opened on first use of Database, so the file is not touched until setup or a query needs
        /// it; every TMDatabase shares this one connection.
        /// </summary>
        static readonly Lazy<SQLiteAsyncConnection> lazyInitializer = new Lazy<SQLiteAsyncConnection>(() =>
        {
            return new SQLiteAsyncConnection(SQLConstants.DatabasePath, SQLConstants.Flags);
        });


        static SQLiteAsyncConnection Database =>
            lazyInitializer.Value;
        static bool initialized = false;
        public TMDatabase()
        {
            // Not awaited, so the constructor returns before the tables exist; InitializeAsync
            // catches its own exceptions.
            InitializeAsync().SafeFireAndForget(false);
        }
        async Task InitializeAsync()
        {
            // Once the static flag is true, later instances skip setup.
            if (!initialized)
            {
                try
                {
                    // TableMappings lists only the types this connection has already mapped, so on
                    // a freshly opened connection each check passes and the table is created.
                    if (!Database.TableMappings.Any(m => m.MappedType.Name == typeof(QuizItem).Name))
                    {
                        await Database.CreateTablesAsync(CreateFlags.None, typeof(QuizItem)).ConfigureAwait(false);
                    }
                    if (!Database.TableMappings.Any(m => m.MappedType.Name == typeof(QuizBuilderCat).Name))
                    {
                        await Database.CreateTablesAsync(CreateFlags.None, typeof(QuizBuilderCat)).ConfigureAwait(false);
                    }
                    if (!Database.TableMappings.Any(m => m.MappedType.Name == typeof(QuizBuilderItem).Name))
                    {
                        await Database.CreateTablesAsync(CreateFlags.None, typeof(QuizBuilderItem)).ConfigureAwait(false);
                    }
                    if (!Database.TableMappings.Any(m => m.MappedType.Name == typeof(ContentItem).Name))
                    {
                        // Below content version 15, any existing ContentItem table is dropped
                        // before the virtual table is created. Example: a stored version of 12
                        // drops it, while 15 or more skips the drop.
                        if (Preferences.Get("contents_version", 0) < 15)
                        {
                            await Database.DropTableAsync<ContentItem>();
                        }
                        // An FTS5 table: every column is stored, but only Title and Content are
                        // indexed for MATCH.
                        await Database.ExecuteAsync("CREATE VIRTUAL TABLE ContentItem USING FTS5(ID UNINDEXED, Slug UNINDEXED, Title, Content, Thumbnail UNINDEXED, Parent UNINDEXED, Images UNINDEXED, Quizzes UNINDEXED, Children UNINDEXED, Order UNINDEXED, LastUpdated UNINDEXED, Body3d UNINDEXED); ");
                        // Set only here or in the catch, so if ContentItem is already mapped the
                        // flag stays false and a later instance runs these checks again.
                        initialized = true;
                    }
                }
                catch (Exception)
                {
                    // A failure still marks setup as done, so IsInitialized reports true and later
                    // instances do not retry.
                    initialized = true;
                }
            }
        }

        #region misc
        public bool IsInitialized()
        {
            return initialized;
        }
        #endregion


        #region Quiz Items DB
        public async Task<QuizItem> GetQuizAsync(int id)
        {
            // Returns null when no row has the ID.
            return await Database.Table<QuizItem>().Where(i => i.ID == id).FirstOrDefaultAsync();
        }

        /// <summary>
        /// The IDs are joined into the IN list, so [3, 7] gives IN (3,7). Difficulty is lowercased
        /// and bound, so "Hard" matches only rows whose Difficulty is exactly "hard". With rand,
        /// RANDOM() ordering comes before LIMIT, so a limit of 5 returns five random matches. A
        /// limit of zero or less, such as the default -1, returns every match.
        /// </summary>
        public async Task<List<QuizItem>> GetQuizItems(List<int> ids, int limit = -1, bool rand = false, string difficulty = "all")
        {
            string dataQuery = "SELECT * FROM [QuizItem] WHERE [ID] IN (" + string.Join(",", ids) + ")";
            var args = new List<object>();
            if (difficulty.ToLower() != "all")
            {
                dataQuery = "SELECT * FROM [QuizItem] WHERE [ID] IN (" + string.Join(",", ids) + ") AND [Difficulty] = ?";
                args.Add(difficulty.ToLower());
            }
            if (rand) dataQuery += " ORDER BY RANDOM() ";
            if (limit > 0) dataQuery += " LIMIT " + limit.ToString();
            return await Database.QueryAsync<QuizItem>(dataQuery, args.ToArray());
        }

        public async Task<int> SaveItemAsync(QuizItem item)
        {
            // Waits on the count through Result, then updates the existing row or inserts a new
            // one, returning the number of rows written.
            if (Database.ExecuteScalarAsync<int>("SELECT COUNT(ID) FROM [QuizItem] WHERE [ID] = " + item.ID.ToString()).Result > 0)
            {
                return await Database.UpdateAsync(item);
            }
            return await Database.InsertOrReplaceAsync(item);
        }

        public async Task<int> ClearQuizzes()
        {
            // Removes every QuizItem row and returns how many were deleted.
            return await Database.DeleteAllAsync<QuizItem>();
        }


        public async Task<QuizBuilderCat> GetQuizBuilderCatAsync(int id)
        {
            return await Database.Table<QuizBuilderCat>().Where(i => i.ID == id).FirstOrDefaultAsync();
        }
        /// <summary>
        /// Returns all categories, with no ORDER BY.
        /// </summary>
        public async Task<List<QuizBuilderCat>> GetQuizBuilderCatItems()
        {
            string dataQuery = "SELECT * FROM [QuizBuilderCat]";
            return await Database.QueryAsync<QuizBuilderCat>(dataQuery);
        }
        public async Task<int> SaveQuizBuilderCatAsync(QuizBuilderCat item)
        {
            // Same count-then-update-or-insert as the QuizItem save.
            if (Database.ExecuteScalarAsync<int>("SELECT COUNT(ID) FROM [QuizBuilderCat] WHERE [ID] = " + item.ID.ToString()).Result > 0)
            {
                return await Database.UpdateAsync(item);
            }
            return await Database.InsertOrReplaceAsync(item);
        }
        public async Task<int> ClearQuizBuilderCats()
        {
            return await Database.DeleteAllAsync<QuizBuilderCat>();
        }


        /// <summary>
        /// Matches on Category, not ID: each listed number is a category, and every quiz item in
        /// any of them is returned.
        /// </summary>
        public async Task<List<QuizItem>> GetQuizByCat(List<int> ids)
        {
            string dataQuery = "SELECT * FROM [QuizItem] WHERE [Category] IN (" + string.Join(",", ids) + ")";
            return await Database.QueryAsync<QuizItem>(dataQuery);
        }
        #endregion


        #region Quiz Builder Items DB
        public async Task<QuizBuilderItem> GetQuizBuilderQuizAsync(int id)
        {
            return await Database.Table<QuizBuilderItem>().Where(i => i.ID == id).FirstOrDefaultAsync();
        }

        /// <summary>
        /// Same query building as GetQuizItems, run against QuizBuilderItem.
        /// </summary>
        public async Task<List<QuizBuilderItem>> GetQuizBuilderQuizItems(List<int> ids, int limit = -1, bool rand = false, string difficulty = "all")
        {
            string dataQuery = "SELECT * FROM [QuizBuilderItem] WHERE [ID] IN (" + string.Join(",", ids) + ")";
            var args = new List<object>();
            if (difficulty.ToLower() != "all")
            {
                dataQuery = "SELECT * FROM [QuizBuilderItem] WHERE [ID] IN (" + string.Join(",", ids) + ") AND [Difficulty] = ?";
                args.Add(difficulty.ToLower());
            }
            if (rand) dataQuery += " ORDER BY RANDOM() ";
            if (limit > 0) dataQuery += " LIMIT " + limit.ToString();
            return await Database.QueryAsync<QuizBuilderItem>(dataQuery, args.ToArray());
        }

        public async Task<List<QuizBuilderItem>> GetQuizBuilderQuizByCat(List<int> ids)
        {
            // Each listed number is a category ID, as in GetQuizByCat.
            string dataQuery = "SELECT * FROM [QuizBuilderItem] WHERE [Category] IN (" + string.Join(",", ids) + ")";
            return await Database.QueryAsync<QuizBuilderItem>(dataQuery);
        }

        public async Task<int> SaveQuizBuilderItemAsync(QuizBuilderItem item)
        {
            // Same count-then-update-or-insert as the QuizItem save.
            if (Database.ExecuteScalarAsync<int>("SELECT COUNT(ID) FROM [QuizBuilderItem] WHERE [ID] = " + item.ID.ToString()).Result > 0)
            {
                return await Database.UpdateAsync(item);
            }
            return await Database.InsertOrReplaceAsync(item);
        }

        public async Task<int> ClearQuizBuilderQuizzes()
        {
            return await Database.DeleteAllAsync<QuizBuilderItem>();
        }
        #endregion


        #region Content Items DB
        /// <summary>
        /// Matches on the stored ID column, with the IDs joined into the IN list as in
        /// GetQuizItems.
        /// </summary>
        public async Task<List<ContentItem>> GetContentItems(List<int> ids)
        {
            string idString = string.Join(",", ids);
            return await Database.QueryAsync<ContentItem>("SELECT * FROM [ContentItem] WHERE [ID] IN (" + idString + ")");
        }

        public async Task<List<ContentItem>> GetContentItemsByParent(int id)
        {
            string idString = id.ToString();
            // Returns the children of one parent, lowest Order value first.
            return await Database.QueryAsync<ContentItem>("SELECT * FROM [ContentItem] WHERE [Parent] = " + idString + " ORDER BY [Order] ASC");
        }

        public async Task<List<ContentItem>> GetContentBySlug(string slug)
        {
            // Slug is bound as a parameter, and every row with that slug is returned.
            return await Database.QueryAsync<ContentItem>("SELECT * FROM [ContentItem] WHERE [Slug] = ?", slug);
        }

        public async Task<int> GetContentCountByParent(int id)
        {
            string idString = id.ToString();
            // Counts a parent's children without loading them.
            return await Database.ExecuteScalarAsync<int>("SELECT COUNT(ID) FROM [ContentItem] WHERE [Parent] = " + idString);
        }

        public async Task<List<ContentItem>> GetMostRecentlyUpdated(int limit)
        {
            // Only entries with no children are returned, newest LastUpdated first. The "0," in
            // LIMIT is the offset.
            return await Database.QueryAsync<ContentItem>("SELECT * FROM [ContentItem] WHERE Children = 0 ORDER BY [LastUpdated] DESC LIMIT 0," + limit.ToString());
        }

        public async Task<List<ContentItem>> GetRandomContent(int limit)
        {
            // The subquery draws up to limit random IDs from entries with no children; the outer
            // query loads those rows, with no ORDER BY of its own.
            return await Database.QueryAsync<ContentItem>("SELECT * FROM [ContentItem] WHERE ID IN (SELECT ID FROM [ContentItem] WHERE [Children] = 0 ORDER BY RANDOM() LIMIT " + limit.ToString() + ")");
        }

        public async Task<List<ContentItem>> GetContentsBySearch(string searchText)
        {
            // Removing single quotes keeps the match text from breaking the 'bm25' literal. Each
            // word is matched as a quoted string, so a hyphen, quote or bracket typed in the search
            // is text to find, not query syntax: "upper-limb" finds "Upper Limb".
            // bm25(10.0, 1.0) gives a Title match ten times the weight of a Content match. Results
            // are ordered by rank, best first, up to 20.
            string match = string.Join(" ", searchText.Replace("'", "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(word => "\"" + word.Replace("\"", "\"\"") + "\""));
            // Matching against the table name searches every indexed column, which here are Title
            // and Content.
            return await Database.QueryAsync<ContentItem>("SELECT * FROM [ContentItem] WHERE [ContentItem] MATCH ? AND rank MATCH 'bm25(10.0, 1.0)' ORDER BY rank LIMIT 20", match);
        }

        public async Task<ContentItem> GetContentAsync(int id)
        {
            // Returns null when no entry has the ID.
            return await Database.Table<ContentItem>().Where(i => i.ID == id).FirstOrDefaultAsync();
        }
        public async Task<int> SaveItemAsync(ContentItem item)
        {
            // Same count-then-update-or-insert pattern, applied to content entries.
            if (Database.ExecuteScalarAsync<int>("SELECT COUNT(ID) FROM [ContentItem] WHERE [ID] = " + item.ID.ToString()).Result > 0)
            {
                return await Database.UpdateAsync(item);
            }
            return await Database.InsertOrReplaceAsync(item);
        }

        public async Task<int> ClearContent()
        {
            // Empties the content table and keeps the table itself.
            return await Database.DeleteAllAsync<ContentItem>();
        }
        #endregion
    }
}
