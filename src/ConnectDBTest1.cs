/*
 * Opens one of three SQLite shop databases when the component wakes and runs statements assembled
 * from raw SQL fragments over a single shared command. Awake resolves the platform path, copying
 * the bundled database into persistent storage on Android or iOS when it is missing, then opens
 * the connection and creates the command. Each later call rewrites that command's text, and
 * OnDestroy disposes it and then closes the connection.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Data;
using Mono.Data.Sqlite;
using System;

#pragma warning disable
public class ConnectDBTest1 : MonoBehaviour {

	GameObject myPrefab;
	/// <summary>
	/// Each instance keeps its own connection and command, so each uses the database its flags
	/// name.
	/// </summary>
	private IDbConnection dbconn;
	private IDbCommand dbcmd;
	/// <summary>
	/// All instances share this static field, and each Awake replaces it; on iOS it holds a path,
	/// while on other non-Android platforms it holds the whole connection string.
	/// </summary>
	private static string conn;
	public string dbName;
	/// <summary>
	/// The flags are checked in the order farming, animal, fruit, and the first true one wins.
	/// </summary>
	public bool farmingShop;
	public bool animalShop;
	public bool fruitShop;





	/// <summary>
	/// Query helpers need dbcmd, which is assigned only at the end of this method.
	/// </summary>
	void Awake ()
	{
		setDBName();

		if (Application.platform == RuntimePlatform.Android) 
		{
			
			// A writable copy in persistent storage is made once, and later launches open it
			// directly.
			string filepath = Application.persistentDataPath+"/" + dbName; 
			if(!System.IO.File.Exists (filepath))
			{
				// This URL reads the asset from inside the package, and the loop below waits for
				// it to finish.
				WWW loadDB = new WWW ("jar:file://" + Application.dataPath + "!/assets/" + dbName); 
				// this is the path to your StreamingAssets in android
				while (!loadDB.isDone) { }  
				// then save to Application.persistentDataPath
				System.IO.File.WriteAllBytes (filepath, loadDB.bytes);
				print("Its Android PlatformFile Loaded");
			}
			string connectionpath = "URI=file:" + filepath;
			dbconn = new SqliteConnection(connectionpath);
		}else if(Application.platform== RuntimePlatform.IPhonePlayer)
		{
			// The Raw copy is copied only when no persistent copy exists, so saved changes survive
			// restarts.
			conn = Application.persistentDataPath+ "/"+ dbName;
			if(!System.IO.File.Exists(conn))
			{
				string loadDb = Application.dataPath+ "/Raw/"+dbName;
				System.IO.File.Copy(loadDb,conn,true);
			}
			dbconn= new SqliteConnection("Data Source="+conn);
			print("Its i Phone Model");

		}else
		{
			// Outside Android and iOS, the file in the data folder is opened where it is, with no
			// copy.
			conn = "URI=file:" + Application.dataPath+"/"+dbName;
			dbconn = new SqliteConnection(conn);
		}


		dbconn.Open ();
		dbcmd = dbconn.CreateCommand ();
	}

	void OnDestroy ()
	{
		// The command is released before its connection is closed.
		dbcmd.Dispose ();
		dbconn.Close ();
	}

	public void setDBName()
	{
		// When none of the three flags is set, dbName is left unchanged.
		if (farmingShop)
			dbName = "FarmingDB";
		else if (animalShop)
			dbName = "AnimalDB";
		else if (fruitShop)
			dbName = "FruitDB";
	}

	/// <summary>
	/// A zero-length field array selects "*", and a null or empty condition omits WHERE. For
	/// example, {} with "id=2" gives "SELECT * FROM t WHERE id=2". The caller must close the
	/// returned reader.
	/// </summary>
	public IDataReader fetchFromDatabase(string tablename,string[] arryofFields,string field_condition)
	{
		string  Query = null;
		if (arryofFields.Length == 0 && (string.IsNullOrEmpty (field_condition))) {
			Query = "SELECT * FROM " + tablename;
		} else if (arryofFields.Length == 0 || (string.IsNullOrEmpty (field_condition))) {
			if (arryofFields.Length == 0) {
				Query = "SELECT * FROM " + tablename + " WHERE " + field_condition;
			} else {
				string fields = string.Join(",", arryofFields);
				Query = "SELECT " + fields +" FROM " + tablename;
			}
		} else {
			string fields = string.Join(",", arryofFields);
			Query = "SELECT " + fields +" FROM " + tablename+ " WHERE " + field_condition;
		}
		dbcmd.CommandText = Query;
		return dbcmd.ExecuteReader();
	}

	/// <summary>
	/// Requires a non-empty field list and two conditions, which are joined with AND.
	/// </summary>
	public IDataReader fetch2FromDatabase(string tablename,string[] arryofFields,string field_condition1,string field_condition2)
	{
		string  Query = null;

		string fields = string.Join(",", arryofFields);
		Query = "SELECT " + fields +" FROM " + tablename+ " WHERE " + field_condition1 +" AND " + field_condition2;
		dbcmd.CommandText = Query;
		return dbcmd.ExecuteReader();
	}
	/// <summary>
	/// Values are joined as raw SQL, so strings need quotes. For example, {"4","'hay'"} yields
	/// "VALUES (4,'hay')". Errors are logged and return false.
	/// </summary>
	public bool insertFieldstoDatabse(string tablename,string[] arryofEntries)
	{
		bool result = true;
		string Query = null;
		string compiledfields = null;
		try
		{
			compiledfields = string.Join(",", arryofEntries);
			Query = "INSERT INTO " + tablename + " VALUES (" + compiledfields + ")";
			dbcmd.CommandText = Query;
			IDbDataParameter Dataparameter = dbcmd.CreateParameter();
			Dataparameter.DbType = DbType.AnsiString;
			dbcmd.Parameters.Add(Dataparameter);
			dbcmd.ExecuteNonQuery();
			// Clears the added parameter from the shared command so that later statements do not
			// carry it.
			dbcmd.Parameters.Clear();
		}catch(Exception E)
		{
			result = false;
			Debug.Log("Failure...!"+E);
		}
		return result;
	}

	/// <summary>
	/// With no WHERE clause, the SET entries change every row in the table.
	/// </summary>
	public bool update1FieldtoDatabse(string tablename,string[] arryofFields)
	{
		bool result = true;
		string Query = null;
		string compiledfields = null;

		try
		{
			compiledfields = string.Join(",", arryofFields);

			Query = "UPDATE "+tablename+" SET "+compiledfields;

			dbcmd.CommandText = Query;
			dbcmd.ExecuteNonQuery();
		}catch(Exception E)
		{
			result = false;
			Debug.Log("Failure...!"+E);
		}
		return result;

	}

	/// <summary>
	/// Updates only the rows that match field_condition, and any exception becomes a false result.
	/// </summary>
	public bool updateFieldstoDatabse(string tablename,string[] arryofFields,string field_condition)
	{
		bool result = true;
		string Query = null;
		string compiledfields = null;

		try
		{
			compiledfields = string.Join(",", arryofFields);
			
			Query = "UPDATE "+tablename+" SET "+compiledfields+" WHERE "+field_condition;

			dbcmd.CommandText = Query;
			dbcmd.ExecuteNonQuery();
		}catch(Exception E)
		{
			result = false;
			Debug.Log("Failure...!"+E);
		}
		return result;

	}

	/// <summary>
	/// Both conditions must hold, since they are joined with AND.
	/// </summary>
	public bool update2FieldstoDatabse(string tablename,string[] arryofFields,string field_condition,string field_condition2)
	{
		bool result = true;
		string Query = null;
		string compiledfields = null;

		try
		{
			compiledfields = string.Join(",", arryofFields);
			
			Query = "UPDATE "+tablename+" SET "+compiledfields+" WHERE "+field_condition +" AND " +field_condition2;

			dbcmd.CommandText = Query;
			dbcmd.ExecuteNonQuery();
		}catch(Exception E)
		{
			result = false;
			Debug.Log("Failure...!"+E);
		}
		return result;

	}

	/// <summary>
	/// Produces the same statement as updateFieldstoDatabse.
	/// </summary>
	public bool updateSingleFieldtoDatabse(string tablename,string[] arryofFields,string field_condition)
	{
		bool result = true;
		string Query = null;
		string compiledfields = null;

		try
		{
			compiledfields = string.Join(",", arryofFields);
			
			Query = "UPDATE "+tablename+" SET "+compiledfields+" WHERE "+field_condition;
			
			dbcmd.CommandText = Query;
			dbcmd.ExecuteNonQuery();
		}catch(Exception E)
		{
			result = false;
			Debug.Log("Failure...!"+E);
		}
		return result;
		
	}

	/// <summary>
	/// Deletes every row that matches the condition text, and reports failure as false.
	/// </summary>
	public bool deleteRowfromDatabase(string tablename,string field_cond)
	{
		bool result = true;
		string Query = null;
		try
		{
			Query = "DELETE FROM "+tablename+" WHERE "+field_cond;
			dbcmd.CommandText = Query;
			dbcmd.ExecuteNonQuery();

		}catch(Exception E)
		{
			result = false;
			Debug.Log("Failure...!"+E);
		}
		return result;
	}


	/// <summary>
	/// Prints the float in column ordinal 1 of each currentItems row, then closes the reader.
	/// </summary>
	public void executeDatabase()
	{
		string Query = "SELECT * FROM currentItems";
		dbcmd.CommandText = Query;
		IDataReader reader = dbcmd.ExecuteReader();
		while(reader.Read())
		{
			float result = reader.GetFloat(1);
			print(result+"------");
		}
		
		reader.Close();
		reader = null;
	}






}
