using Mono.Data.Sqlite;

/// <summary>
/// Each instance owns one SQLite connection, plus at most one current command and reader. Static
/// helpers open a connection, run their SQL and close it again. They read both the GameState and
/// Question databases.
/// </summary>
public class MyDatabaseManager
{
    private SqliteConnection dbConnection;
    private SqliteCommand dbCommand;
    private SqliteDataReader reader;	//The class SqliteDataReader moves through the records present in the database 

    public MyDatabaseManager(string connectionString)
    {
        this.OpenDB(connectionString);	
    }

    public void OpenDB(string connectionString)
    {
        dbConnection = new SqliteConnection(connectionString); //Open connection to the database.
        dbConnection.Open();
    }

    /// <summary>
    /// Can be called more than once, because each field is nulled after it is closed. Cancel comes
    /// before Dispose so a command still in progress is stopped first.
    /// </summary>
    public void CloseSqlConnection()
    {
        if (dbCommand != null)
        {
            dbCommand.Cancel();
            dbCommand.Dispose();
        }
        dbCommand = null;

        if (reader != null)
        {
            reader.Close();
        }
        reader = null;

        if (dbConnection != null)
        {
            dbConnection.Close(); 
        }
        dbConnection = null;
    }

    public SqliteDataReader ExecuteQuery(string sqlQuery)
    {	//Information: The database command class takes an SQL expression and allows it to be applied to the an open database. 
        // Any reader returned by an earlier call on this instance is closed here. Callers must
        // finish with one result before running the next query.
        if (reader != null)
        {
            reader.Close();
        }
        if (dbCommand != null)
        {
            dbCommand.Dispose();
        }
        dbCommand = dbConnection.CreateCommand();
        //Information: Set the SQL string to that passed into this function. 
        dbCommand.CommandText = sqlQuery;
        //Information: Execute the SQL command we supplied on the connection we created and return the table of records 
        //  corresponding to what we want from the database. 
        reader = dbCommand.ExecuteReader();
        return reader;
    }

    public SqliteDataReader ReadFullTable(string tableName)
    {	//Create an SQL query for getting whole table: "SELECT * FROM <... name of the table ...>"
        string query = "SELECT * FROM " + tableName;
        return ExecuteQuery(query);
    }

    public SqliteDataReader InsertInto(string tableName, string[] values)
    {	//Create an SQL query for inserting into a table: "INSERT INTO <... name of the table ...>" VALUES (value1,value2,value3,...);
        // Values go in verbatim, so text values must already carry their quotes. values needs at
        // least one element, or values[0] throws.
        string query = "INSERT INTO " + tableName + " VALUES (" + values[0];			
        for (int i = 1; i < values.Length; ++i)
        {
            query = query + ", " + values[i];
        }
        query = query + ")";
        return ExecuteQuery(query);
    }

    public SqliteDataReader InsertIntoSpecific(string tableName, string[] cols, string[] values)
    {
        //Error
        if (cols.Length != values.Length)
        {
            // Besides equal lengths, both arrays need at least one element, because cols[0] and
            // values[0] are read.
            throw new SqliteException("columns.Length != values.Length");
        }
        //Create an SQL query for inserting into a table: "INSERT INTO <... name of the table ...>" VALUES (value1,value2,value3,...);
        string query = "INSERT INTO " + tableName + "(" + cols[0];
        for (int i = 1; i < cols.Length; ++i)
        {
            query = query + ", " + cols[i];
        }
        query = query + ") VALUES (" + values[0];
        for (int i = 1; i < values.Length; ++i)
        {
            query = query + ", " + values[i];
        }
        query = query + ")";
        return ExecuteQuery(query);
    }

    public SqliteDataReader DeleteContents(string tableName)
    {
        //Create an SQL query for deleting information from a table: " DELETE FROM <... name of the table ...>".
        //This do not delete the table or the keys.
        string query = "DELETE FROM " + tableName;
        return ExecuteQuery(query);
    }

    public SqliteDataReader CreateTable(string name, string[] col, string[] colType)
    {
        //Error
        if (col.Length != colType.Length)
        {
            throw new SqliteException("columns.Length != colType.Length");
        }
        //Create an SQL query for creating a new table:  "CREATE TABLE <... name of the table ...> (col[0] colType[0],col[1] colType[1],...)"
        string query = "CREATE TABLE " + name + " (" + col[0] + " " + colType[0];
        for (int i = 1; i < col.Length; ++i)
        {
            query = query + ", " + col[i] + " " + colType[i];
        }
        query = query + ")";
        return ExecuteQuery(query);
    }

    public SqliteDataReader SelectWhere(string tableName, string[] items, string[] col, string[] operation, string[] values)
    {
        //Error
        if (col.Length != operation.Length || operation.Length != values.Length)
        {
            throw new SqliteException("col.Length != operation.Length != values.Length");
        }
        //Create an SQL query for selecting a specific register from a table:  "SELECT * FROM <... name of the table ...> WHERE col operation value;
        string query = "SELECT " + items[0];
        for (int i = 1; i < items.Length; ++i)
        {
            query = query + ", " + items[i];
        }
        // Only the values are bound as parameters (@value0, @value1, ...). Table, item, column and
        // operator strings go into the SQL as text. Example: col {"stage","level"} with operation
        // {"=",">"} gives "WHERE stage=@value0  AND level>@value1 ". items and col each need at
        // least one element.
        query = query + " FROM " + tableName + " WHERE " + col[0] + operation[0] + "@value0 ";
        for (int i = 1; i < col.Length; ++i)
        {
            query = query + " AND " + col[i] + operation[i] + "@value" + i + " ";
        }
        dbCommand = dbConnection.CreateCommand();
        dbCommand.CommandText = query;
        for (int i = 0; i < values.Length; ++i)
        {
            dbCommand.Parameters.AddWithValue("@value" + i, values[i]);
        }
        // Stored in the field so that the next ExecuteQuery or CloseSqlConnection closes it.
        reader = dbCommand.ExecuteReader();
        return reader;
    }
	
    /// <summary>
    /// Returns 1 unless the single saved record matches both this category and this stage.
    /// </summary>
    public static int loadLastPlayLevelFromDB(int category, int stage)
    {
        //Opening GameState connection
        MyDatabaseManager dbM_game_state = new MyDatabaseManager(MyGameConstants.DB_CONNECTION_STRING_FILE_GAMESTATE);
        string sqlQuery = "Select level from LASTPLAYLEVEL where category="
			+ category + " and stage=" + stage;
        SqliteDataReader dr_game_state = dbM_game_state.ExecuteQuery(sqlQuery);
		
        int levelToReturn;
        if (dr_game_state.Read())
            levelToReturn = int.Parse(dr_game_state["level"].ToString());
        else
            levelToReturn = 1;
		
        //Closing GameState connection
        dr_game_state.Close();
        dbM_game_state.CloseSqlConnection();
		
        return levelToReturn;
    }
	
    /// <summary>
    /// Returns {stage, level} for the category, or {1, 1} when no record matches.
    /// </summary>
    public static int[] loadLastPlayLevelFromDB(int category)
    {
        //Opening GameState connection
        MyDatabaseManager dbM_game_state = new MyDatabaseManager(MyGameConstants.DB_CONNECTION_STRING_FILE_GAMESTATE);
        string sqlQuery = "Select stage, level from LASTPLAYLEVEL where category="
			+ category;
        SqliteDataReader dr_game_state = dbM_game_state.ExecuteQuery(sqlQuery);
		
        int[] levelToReturn = new int[2];
        if (dr_game_state.Read())
        {
            levelToReturn[0] = int.Parse(dr_game_state["stage"].ToString());
            levelToReturn[1] = int.Parse(dr_game_state["level"].ToString());
        }
        else
        {
            levelToReturn[0] = 1;
            levelToReturn[1] = 1;
        }
		
        //Closing GameState connection
        dr_game_state.Close();
        dbM_game_state.CloseSqlConnection();
	
        return levelToReturn;
    }
	
    /// <summary>
    /// Returns {category, stage, level} of the last saved record, or all 1s when the table is
    /// empty.
    /// </summary>
    public static int[] loadLastPlayLevelFromDB()
    {
        //Opening GameState connection
        MyDatabaseManager dbM_game_state = new MyDatabaseManager(MyGameConstants.DB_CONNECTION_STRING_FILE_GAMESTATE);
        string sqlQuery = "Select category, stage, level from LASTPLAYLEVEL";
        SqliteDataReader dr_game_state = dbM_game_state.ExecuteQuery(sqlQuery);
		
        int[] levelToReturn = new int[3];
        if (dr_game_state.Read())
        {
            levelToReturn[0] = int.Parse(dr_game_state["category"].ToString());
            levelToReturn[1] = int.Parse(dr_game_state["stage"].ToString());
            levelToReturn[2] = int.Parse(dr_game_state["level"].ToString());
        }
        else
        {
            levelToReturn[0] = 1;
            levelToReturn[1] = 1;
            levelToReturn[2] = 1;
        }
		
        //Closing GameState connection
        dr_game_state.Close();
        dbM_game_state.CloseSqlConnection();
		
        return levelToReturn;
    }
	
    /// <summary>
    /// Each QUESTION row is one level, so a stage with no rows reports 0 levels.
    /// </summary>
    public static int LoadNumberOfLevelsFromDB(int category, int stage)
    {
        //Opening Question connection
        MyDatabaseManager dbM_question = new MyDatabaseManager(MyGameConstants.DB_CONNECTION_STRING_FILE_QUESTION);
		
        //Loading QUESTION table and getting the number of levels at a category and stage
        string sqlQuery = "Select COUNT(*) as NumberOfRows from QUESTION where category="
			+ category + " and stage=" + stage;
        SqliteDataReader dr_question = dbM_question.ExecuteQuery(sqlQuery);	
        dr_question.Read(); 	//Must call the Read() method to mark the first row as the current row. 
        int numberOfLevels = int.Parse(dr_question["NumberOfRows"].ToString());

        //Closing Question connection
        dr_question.Close();
        dbM_question.CloseSqlConnection();
        return numberOfLevels;
    }
	
    public static int GetNumberOfSolvedLevelFromDB(int category, int stage)
    {
        //Opening GameState connection
        MyDatabaseManager dbM_game_state = new MyDatabaseManager(MyGameConstants.DB_CONNECTION_STRING_FILE_GAMESTATE);

        //Loading SOLVEDLEVELS table and getting the number of solved levels at a category and stage
        string sqlQuery = "Select COUNT(*) as NumberOfRows from SolvedLevels where category=" + category + 
				" and stage=" + stage;
        SqliteDataReader dr_game_state = dbM_game_state.ExecuteQuery(sqlQuery);
        dr_game_state.Read();
        int numberOfSolvedLevels = int.Parse(dr_game_state["NumberOfRows"].ToString());
        
        //Closing GameState connection
        dr_game_state.Close();
        dbM_game_state.CloseSqlConnection();
        return numberOfSolvedLevels;
    }
	
    public static bool VerifyIfSolvedLevelFromDB(int category, int stage, int level)
    {
        //Opening GameState connection
        MyDatabaseManager dbM_game_state = new MyDatabaseManager(MyGameConstants.DB_CONNECTION_STRING_FILE_GAMESTATE);
		
        //Loading SOLVEDLEVELS table and getting the number of solved levels at a category and stage
        string sqlQuery = "Select COUNT(*) as NumberOfRows from SolvedLevels where category=" + category + "" + 
				" and stage=" + stage + " and level=" + level;
        SqliteDataReader dr_game_state = dbM_game_state.ExecuteQuery(sqlQuery);
        dr_game_state.Read();
        int numberOfSolvedLevels = int.Parse(dr_game_state["NumberOfRows"].ToString());
		
        //Closing GameState connection
        dr_game_state.Close();
        dbM_game_state.CloseSqlConnection();
		
        // Any matching row counts as solved. Because the save keeps one row per level, the count
        // is 0 or 1.
        if (numberOfSolvedLevels > 0)
            return true;
        else
            return false;
    }
	
    public static void SaveLastPlayLevelToDB(int category, int stage, int level)
    {	
        //Opening GameState Connection
        MyDatabaseManager dbM_game_state = new MyDatabaseManager(MyGameConstants.DB_CONNECTION_STRING_FILE_GAMESTATE);
		
        //Deleting last level play, if any
        string sqlQuery = "Delete from LASTPLAYLEVEL where 1=1";
        // The returned reader is not kept. The next ExecuteQuery or CloseSqlConnection closes it.
        dbM_game_state.ExecuteQuery(sqlQuery);
		
        //Saving stage and level in the LASTPLAYLEVEL table	
        sqlQuery = "Insert into LASTPLAYLEVEL (category, stage, level)";
        sqlQuery = sqlQuery + " values (" + category + ", " + stage + ", " + level + ")";
        dbM_game_state.ExecuteQuery(sqlQuery);
        
        //Closing GameState Connection
        dbM_game_state.CloseSqlConnection();
    }

    public static void SaveNewSolvedLevelToDB(int category, int stage, int level)
    {	
        //Opening GameState Connection
        MyDatabaseManager dbM_game_state = new MyDatabaseManager(MyGameConstants.DB_CONNECTION_STRING_FILE_GAMESTATE);

        //Deleting the solved level, if any
        string sqlQuery = "Delete from SolvedLevels where category=" + category +
				" and stage=" + stage + " and level=" + level;
        dbM_game_state.ExecuteQuery(sqlQuery);
		
        //Saving stage and level in the SolvedLevels table		
        sqlQuery = "Insert into SolvedLevels (category, stage, level)";
        sqlQuery = sqlQuery + " values (" + category + ", " + stage + ", " + level + ")";
        dbM_game_state.ExecuteQuery(sqlQuery);
		
        //Closing GameState Connection
        dbM_game_state.CloseSqlConnection();
    }

    public static int LoadNumberOfStagesFromDB(int category)
    {
        //Opening Question connection
        MyDatabaseManager dbM_question = new MyDatabaseManager(MyGameConstants.DB_CONNECTION_STRING_FILE_QUESTION);
        //Loading QUESTION table and getting the number of stages while playing
        //	same category
        string sqlQuery = "Select max(stage) as MAXSTAGE from QUESTION where category=" + category;

        SqliteDataReader dr_question = dbM_question.ExecuteQuery(sqlQuery);		
        dr_question.Read(); 													
        int numberOfStages = int.Parse(dr_question["MAXSTAGE"].ToString());
        
        //Closing Question connection
        dr_question.Close();
        dbM_question.CloseSqlConnection();
        return numberOfStages;
    }

    public static int GetNumberOfSolvedStagesFromDB(int category)
    {
        //Opening GameState connection
        MyDatabaseManager dbM_game_state = new MyDatabaseManager(MyGameConstants.DB_CONNECTION_STRING_FILE_GAMESTATE);

        //Loading SolvedStages table and getting the number of solved stages at a category
        string sqlQuery = "Select COUNT(*) as NumberOfRows from SolvedStages where category=" + category;

        SqliteDataReader dr_game_state = dbM_game_state.ExecuteQuery(sqlQuery);
        dr_game_state.Read();
        int numberOfSolvedStages = int.Parse(dr_game_state["NumberOfRows"].ToString());
        
        //Closing GameState connection
        dr_game_state.Close();
        dbM_game_state.CloseSqlConnection();
        return numberOfSolvedStages;
    }

    public static void SaveNewSolvedStageToDB(int category, int stage)
    {	
        //Opening GameState Connection
        MyDatabaseManager dbM_game_state = new MyDatabaseManager(MyGameConstants.DB_CONNECTION_STRING_FILE_GAMESTATE);

        //Deleting the solved stage, if any
        string sqlQuery = "Delete from SolvedStages where category=" + category + " and stage=" + stage;

        dbM_game_state.ExecuteQuery(sqlQuery);
		
        //Saving category and stage in the SolvedStages table		
        sqlQuery = "Insert into SolvedStages (category, stage)";

        sqlQuery = sqlQuery + " values (" + category + ", " + stage + ")";
        dbM_game_state.ExecuteQuery(sqlQuery);
		
        //Closing GameState Connection
        dbM_game_state.CloseSqlConnection();
    }

    public static bool VerifyIfSolvedStageFromDB(int category, int stage)
    {
        //Opening GameState connection
        MyDatabaseManager dbM_game_state = new MyDatabaseManager(MyGameConstants.DB_CONNECTION_STRING_FILE_GAMESTATE);
		
        //Loading SolvedStages table and checking whether the stage of the category is solved
        string sqlQuery = "Select COUNT(*) as NumberOfRows from SolvedStages where category=" + category + " and stage=" + stage;

        SqliteDataReader dr_game_state = dbM_game_state.ExecuteQuery(sqlQuery);
        dr_game_state.Read();
        int numberOfSolvedStage = int.Parse(dr_game_state["NumberOfRows"].ToString());
		
        //Closing GameState connection
        dr_game_state.Close();
        dbM_game_state.CloseSqlConnection();
		
        if (numberOfSolvedStage > 0)
            return true;
        else
            return false;
    }
	
    //start solved category

    public static int LoadNumberOfCategoriesFromDB()
    {
        //Opening Question connection
        MyDatabaseManager dbM_question = new MyDatabaseManager(MyGameConstants.DB_CONNECTION_STRING_FILE_QUESTION);
        //Loading QUESTION table and getting the number of categories while playing
        string sqlQuery = "Select max(category) as MAXCATEGORY from QUESTION";
        // max(category) equals the category count only when categories run from 1 without gaps. An
        // empty QUESTION table makes int.Parse throw.
        SqliteDataReader dr_question = dbM_question.ExecuteQuery(sqlQuery);		
        dr_question.Read(); 													
        int numberOfCategories = int.Parse(dr_question["MAXCATEGORY"].ToString());
        
        //Closing Question connection
        dr_question.Close();
        dbM_question.CloseSqlConnection();
        return numberOfCategories;
    }

    public static int GetNumberOfSolvedCategoriesFromDB()
    {
        //Opening GameState connection
        MyDatabaseManager dbM_game_state = new MyDatabaseManager(MyGameConstants.DB_CONNECTION_STRING_FILE_GAMESTATE);

        //Loading SolvedCategories table and getting the number of solved categories
        string sqlQuery = "Select COUNT(*) as NumberOfRows from SolvedCategories";
        SqliteDataReader dr_game_state = dbM_game_state.ExecuteQuery(sqlQuery);
        dr_game_state.Read();
        int numberOfSolvedCategories = int.Parse(dr_game_state["NumberOfRows"].ToString());
        
        //Closing GameState connection
        dr_game_state.Close();
        dbM_game_state.CloseSqlConnection();
        return numberOfSolvedCategories;
    }

    public static void SaveNewSolvedCategoryToDB(int category)
    {	
        //Opening GameState Connection
        MyDatabaseManager dbM_game_state = new MyDatabaseManager(MyGameConstants.DB_CONNECTION_STRING_FILE_GAMESTATE);

        //Deleting the solved category, if any
        string sqlQuery = "Delete from SolvedCategories where category=" + category;

        dbM_game_state.ExecuteQuery(sqlQuery);
		
        //Saving category in the SolvedCategories table		
        sqlQuery = "Insert into SolvedCategories (category)";

        sqlQuery = sqlQuery + " values (" + category + ")";
        dbM_game_state.ExecuteQuery(sqlQuery);
		
        //Closing GameState Connection
        dbM_game_state.CloseSqlConnection();
    }

    public static bool VerifyIfSolvedCategoryFromDB(int category)
    {
        //Opening GameState connection
        MyDatabaseManager dbM_game_state = new MyDatabaseManager(MyGameConstants.DB_CONNECTION_STRING_FILE_GAMESTATE);
		
        //Loading SolvedCategories table and checking whether the category is solved
        string sqlQuery = "Select COUNT(*) as NumberOfRows from SolvedCategories where category=" + category;

        SqliteDataReader dr_game_state = dbM_game_state.ExecuteQuery(sqlQuery);
        dr_game_state.Read();
        int numberSolvedCategory = int.Parse(dr_game_state["NumberOfRows"].ToString());
		
        //Closing GameState connection
        dr_game_state.Close();
        dbM_game_state.CloseSqlConnection();
		
        if (numberSolvedCategory > 0)
            return true;
        else
            return false;
    }

    //end solved category
}
