/*
 * Calls MyDatabaseManager's table helpers on the game-state database, and its static save, load
 * and count methods on solved and last-played records. Each test closes the readers the helpers
 * return before the next call. The last test checks counts against the question data the scene
 * creates.
 */
using Mono.Data.Sqlite;
using Xunit;

public class DatabaseManagerTests : TestScene
{
	[Fact]
	public void TableHelpers_CreateInsertSelectAndDelete_WithSelectWhereTakingValuesAsParameters()
	{
		Start();
		MyDatabaseManager db = new MyDatabaseManager(MyGameConstants.DB_CONNECTION_STRING_FILE_GAMESTATE);
		db.CreateTable("NOTES", new[] { "id", "note" }, new[] { "INTEGER", "TEXT" }).Close();
		// InsertInto and InsertIntoSpecific take values as SQL literals, so text is quoted and an
		// apostrophe is doubled.
		db.InsertInto("NOTES", new[] { "1", "'first'" }).Close();
		db.InsertIntoSpecific("NOTES", new[] { "note", "id" }, new[] { "'it''s'", "2" }).Close();

		// SelectWhere binds its values as parameters, so the raw it's matches row 2 without
		// quoting.
		SqliteDataReader reader = db.SelectWhere("NOTES", new[] { "id" }, new[] { "note" }, new[] { "=" }, new[] { "it's" });
		Assert.True(reader.Read());
		Assert.Equal("2", reader["id"].ToString());
		Assert.False(reader.Read());
		reader.Close();
		// The injected-looking text is compared as a plain string: both rows have id > 0 and a
		// note other than it, so 2 rows come back.
		reader = db.SelectWhere("NOTES", new[] { "note" }, new[] { "id", "note" }, new[] { ">", "<>" }, new[] { "0", "' OR 1=1 --" });
		int rows = 0;
		while (reader.Read())
			rows++;
		reader.Close();
		Assert.Equal(2, rows);

		db.DeleteContents("NOTES").Close();
		reader = db.ReadFullTable("NOTES");
		Assert.False(reader.Read());
		reader.Close();
		db.CloseSqlConnection();
	}

	[Fact]
	public void TableHelpers_RefuseColumnsAndValuesOfDifferentLengths()
	{
		Start();
		MyDatabaseManager db = new MyDatabaseManager(MyGameConstants.DB_CONNECTION_STRING_FILE_GAMESTATE);
		// Each call gives two lists of different length and is expected to throw SqliteException.
		Assert.Throws<SqliteException>(() => db.CreateTable("T", new[] { "a", "b" }, new[] { "INTEGER" }));
		Assert.Throws<SqliteException>(() => db.InsertIntoSpecific("SOLVEDLEVELS", new[] { "category" }, new[] { "1", "2" }));
		Assert.Throws<SqliteException>(() => db.SelectWhere("QUESTION", new[] { "*" }, new[] { "category" }, new[] { "=", "=" }, new[] { "1" }));
		db.CloseSqlConnection();
	}

	[Fact]
	public void LastPlayLevel_KeepsOnlyTheLatest_AndStartsAtOne()
	{
		Start();
		// With nothing saved every part starts at 1.
		Assert.Equal(new[] { 1, 1, 1 }, MyDatabaseManager.loadLastPlayLevelFromDB());

		MyDatabaseManager.SaveLastPlayLevelToDB(2, 1, 2);
		MyDatabaseManager.SaveLastPlayLevelToDB(4, 2, 1);

		// Only the latest save is kept, so the earlier category 2 record is gone and category 2
		// falls back to {1, 1}. The shorter overloads return the stage and level, or just the
		// level, for the given category.
		Assert.Equal(new[] { 4, 2, 1 }, MyDatabaseManager.loadLastPlayLevelFromDB());
		Assert.Equal(new[] { 2, 1 }, MyDatabaseManager.loadLastPlayLevelFromDB(4));
		Assert.Equal(1, MyDatabaseManager.loadLastPlayLevelFromDB(4, 2));
		Assert.Equal(new[] { 1, 1 }, MyDatabaseManager.loadLastPlayLevelFromDB(2));
	}

	[Fact]
	public void SolvedRecords_AreCountedOncePerLevelStageAndCategory_AgainstTheQuestionData()
	{
		Start();
		// In the question data category 3 has two stages, its stage 2 has two levels, and there
		// are six categories.
		Assert.Equal(2, MyDatabaseManager.LoadNumberOfLevelsFromDB(3, 2));
		Assert.Equal(2, MyDatabaseManager.LoadNumberOfStagesFromDB(3));
		Assert.Equal(6, MyDatabaseManager.LoadNumberOfCategoriesFromDB());

		// Each record is saved twice and is still counted once.
		MyDatabaseManager.SaveNewSolvedLevelToDB(3, 2, 1);
		MyDatabaseManager.SaveNewSolvedLevelToDB(3, 2, 1);
		MyDatabaseManager.SaveNewSolvedStageToDB(3, 2);
		MyDatabaseManager.SaveNewSolvedStageToDB(3, 2);
		MyDatabaseManager.SaveNewSolvedCategoryToDB(3);
		MyDatabaseManager.SaveNewSolvedCategoryToDB(3);

		Assert.Equal(1, MyDatabaseManager.GetNumberOfSolvedLevelFromDB(3, 2));
		Assert.Equal(0, MyDatabaseManager.GetNumberOfSolvedLevelFromDB(3, 1));
		Assert.True(MyDatabaseManager.VerifyIfSolvedLevelFromDB(3, 2, 1));
		Assert.False(MyDatabaseManager.VerifyIfSolvedLevelFromDB(3, 2, 2));
		Assert.Equal(1, MyDatabaseManager.GetNumberOfSolvedStagesFromDB(3));
		Assert.True(MyDatabaseManager.VerifyIfSolvedStageFromDB(3, 2));
		Assert.False(MyDatabaseManager.VerifyIfSolvedStageFromDB(3, 1));
		Assert.Equal(1, MyDatabaseManager.GetNumberOfSolvedCategoriesFromDB());
		Assert.True(MyDatabaseManager.VerifyIfSolvedCategoryFromDB(3));
		Assert.False(MyDatabaseManager.VerifyIfSolvedCategoryFromDB(2));
	}
}
