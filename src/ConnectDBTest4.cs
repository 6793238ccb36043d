using UnityEngine;
using System.Data;
using System.IO;
using System;
using System.Linq;
using Mono.Data.Sqlite;

/// <summary>
/// One SQLite connection per instance serves queries built from strings, so each instance uses the
/// database its flags name.
/// </summary>
public class ConnectDBTest4 : MonoBehaviour {

	private GameObject myPrefab;
	IDbConnection dbconn;
	IDbCommand dbcmd;
	static string conn;
	public string dbName;
	public bool farmingShop=false;
	public bool animalShop=false;
	public bool fruitShop=false;
	public bool flowerShop=false;
	public bool grainShop=false;

	void Awake()
	{
		// This must run before any path is built, because dbName feeds every branch below. If no
		// shop flag is set, dbName keeps the value given in the Inspector.
		setDBName ();
		if (Application.platform == RuntimePlatform.Android)
		{
			string filepath = Application.persistentDataPath+"/"+dbName;
			// The copy happens only when no writable file exists. After that, the writable copy is
			// the one opened and changed, so progress persists across launches.
			if (!File.Exists (filepath)) {
				// On Android the bundled file sits inside the APK, which cannot be opened as a
				// plain path, so it is read through WWW with a jar: URL.
				WWW  loadDB = new WWW("jar:file://"+Application.dataPath+"!/assets/"+dbName);
				// This busy-waits on the main thread, so Awake does not return until the whole
				// file has been read.
				while (!loadDB.isDone) {
				}
				File.WriteAllBytes(filepath,loadDB.bytes);
				print("Its Android PlatformFile Loaded");
			}
			string connection = "URI=file:"+filepath;
			dbconn = new SqliteConnection(connection);
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{			
			// Writes go to this copy in persistentDataPath. The file under Raw only seeds it on
			// first run.
			conn = Application.persistentDataPath+"/"+dbName;
			if(!File.Exists(conn))
			{
				string loadDb = Application.dataPath + "/Raw/" +dbName;  // this is the path to your StreamingAssets in iOS
				// then save to Application.persistentDataPath
				File.Copy(loadDb, conn, true);
			}			
			dbconn = new SqliteConnection("Data Source=" +conn);
			print("Its i Phone Model");
		}
		else
		{
			// Other platforms open the file in place under dataPath, with no copy step.
			conn = "URI=file:" +Application.dataPath + "/" + dbName;
			dbconn  = new SqliteConnection(conn);
		}
		// The connection stays open for the component's life, and every method reuses the single
		// command, overwriting its CommandText on each call.
		dbconn.Open ();
		dbcmd = dbconn.CreateCommand ();
	}

	void OnDestroy()
	{
		dbcmd.Dispose ();
		dbconn.Close ();
	}

	public void setDBName()
	{
		// The first flag that is set wins, so the order of these checks decides priority when
		// several flags are true.
		if (farmingShop) {
			dbName = "FarmingDB";
		} else if (animalShop) {
			dbName = "AnimalDB";
		} else if (fruitShop) {
			dbName = "FruitDB";
		} else if (flowerShop) {
			dbName = "FlowerDB";
		} else if (grainShop) {
			dbName = "GrainDB";
		}
	}
	//Fetch data from database
	public IDataReader fetchFromDatabase(string tablename, string[] arryofFields, string field_condition)
	{
		string query = null;
		// An empty field list selects every column. A null or empty condition omits the WHERE
		// clause.
		if (arryofFields.Length == 0 && string.IsNullOrEmpty (field_condition)) {
			//Select *From ~ type query
			query = "SELECT " + ("*") + " FROM " + tablename;
		} else if (arryofFields.Length == 0 || string.IsNullOrEmpty (field_condition)) {
			//for executing queries like "SELECT * FROM table WHERE field = value"
			if (arryofFields.Length == 0) {
				query = "SELECT " + ("*") + " FROM " + tablename + " WHERE " + field_condition;
			} else {
				//for executing queries like "SELECT column1"," FROM table1" type queries                            
				string names = string.Join (",", arryofFields);
				query = "SELECT " + names + " FROM " + tablename;
			} 
		} else {
			//execute queries like "SELECT column1" + ", column2" + ", column3" + " FROM table1" + " WHERE column4 = 1"             
			string names = string.Join (",", arryofFields);
			query = "SELECT " + names + " FROM " + tablename + " WHERE " + field_condition; 
		}            
		dbcmd.CommandText = query;
		// The caller owns the reader and must Close it before issuing the next query on the shared
		// command.
		return dbcmd.ExecuteReader();
	}
	//Fetch data from database by using 2 conditions
	public IDataReader fetch2FromDatabase (string tablename, string[] arryofFields, string field_condition1, string field_condition2){
		string query = null;
		//execute queries like "SELECT column1" + ", column2" + ", column3" + " FROM table1" + " WHERE column4 = 1"             
		string names = string.Join(",",arryofFields);
		query = "SELECT " + names + " FROM " + tablename + " WHERE " + field_condition1 + " AND " + field_condition2; 

		dbcmd.CommandText = query;
		return dbcmd.ExecuteReader();
	}

	//insert new entry into the database
	public bool insertFieldstoDatabse(string tablename, string[] arryofEntries)
	{
		bool returned = true;
		string query = null;
		string fields = null;
		try{
			fields = string.Join(",",arryofEntries);
			query = "INSERT INTO " + tablename + " VALUES (" + fields + ")" ;               
			dbcmd.CommandText = query;
			IDbDataParameter noValues = dbcmd.CreateParameter();
			noValues.DbType=DbType.AnsiString; 
			dbcmd.Parameters.Add(noValues);
			dbcmd.ExecuteNonQuery();
			dbcmd.Parameters.Clear();
		}
		catch(Exception e){   
			returned = false;                     
			Debug.Log("Failure...!" + e);                
		} 
		return returned;
	}
	//the update query to update database information
	public bool update1FieldtoDatabse(string tablename, string[] arryofFields)
	{
		bool returned = true;
		string query = null;
		string field = null;
		try{
			field = string.Join(",",arryofFields);
			// With no WHERE clause, every row of the table is set.
			query = "UPDATE " + tablename + " SET " + field;
			dbcmd.CommandText = query;
			dbcmd.ExecuteNonQuery();
		}
		catch(Exception e){   
			returned = false;                     
			Debug.Log("Failure...!" + e);                
		} 
		return returned;
	}

	//the update query to update database information
	public bool updateFieldstoDatabse(string tablename, string[] arryofFields, string field_condition)
	{
		bool returned = true;
		string query = null;
		string field = null;
		try{
			field = string.Join(",",arryofFields);
			query = "UPDATE " + tablename + " SET " + field + " WHERE " + field_condition;
			dbcmd.CommandText = query;
			dbcmd.ExecuteNonQuery();
		}
		catch(Exception e){   
			returned = false;                     
			Debug.Log("Failure...!" + e);                
		} 
		return returned;
	}

	//update using 2 conditions
	public bool update2FieldstoDatabse(string tablename, string[] arryofFields, string field_condition, string field_condition2) {
		bool returned = true;
		string query = null;
		string field = null;
		try{
			field = string.Join(",",arryofFields);
			query = "UPDATE " + tablename + " SET " + field + " WHERE " + field_condition + " AND " + field_condition2;
			dbcmd.CommandText = query;
			dbcmd.ExecuteNonQuery();
		}
		catch(Exception e){   
			returned = false;                     
			Debug.Log("Failure...!" + e);                
		} 
		return returned;
	}
	//update one field
	//the update query to update database information
	public bool updateSingleFieldtoDatabse(string tablename, string[] arryofFields, string field_condition)
	{
		bool returned = true;
		string query = null;
		string field = null;
		try{
			field = string.Join(",",arryofFields);
			query = "UPDATE " + tablename + " SET " + field + " WHERE " + field_condition;
			dbcmd.CommandText = query;
			dbcmd.ExecuteNonQuery();
		}
		catch(Exception e){   
			returned = false;                     
			Debug.Log("Failure...!" + e);                
		} 
		return returned;
	}

	//Delete a row
	public bool deleteRowfromDatabase(string tablename, string field_cond) {
		bool returned = true;
		string query = null;            
		try{                             
			query = "DELETE FROM " + tablename + " WHERE " + field_cond; 
			dbcmd.CommandText = query;  
			dbcmd.ExecuteNonQuery();                   
		}            
		catch(Exception e){                    
			returned = false;
			Debug.Log("Failure...!" + e);                
		}  
		return returned;
	}

	public void executeDatabase() {
		string query = "SELECT * FROM currentItems";
		dbcmd.CommandText = query;
		IDataReader reader = dbcmd.ExecuteReader();

		while(reader.Read())
		{                                      
			// Column 1 of each row is read as a float.
			float result = reader.GetFloat(1);                
			print(result + "------");
		}                
		reader.Close();                
		reader = null;
	}

	/// <summary>
	/// Runs a query whose values are bound as parameters @p0, @p1, ... in order, on a command of
	/// its own, disposed once it has run. A SELECT returns its reader, which the caller closes (the
	/// command's disposal waits for it); other statements return null.
	/// </summary>
	public IDataReader executeWithValues(string query, params object[] values)
	{
		IDbCommand command = dbconn.CreateCommand();
		command.CommandText = query;
		for (int i = 0; i < values.Length; i++)
		{
			IDbDataParameter parameter = command.CreateParameter();
			parameter.ParameterName = "@p" + i;
			parameter.Value = values[i];
			command.Parameters.Add(parameter);
		}
		if (query.TrimStart().StartsWith("SELECT"))
		{
			IDataReader reader = command.ExecuteReader();
			command.Dispose();
			return reader;
		}
		command.ExecuteNonQuery();
		command.Dispose();
		return null;
	}
}
