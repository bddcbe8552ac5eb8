using System;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

public class InfoDoc : IEnumerable<InfoDocRow>
{

	/// <summary>
	/// The list of dictionaries mapping information doc column names to values as defined per row
	/// </summary>
	protected List<InfoDocRow> allRowData;

	//////////////////
	// Constructors //
	//////////////////

	public InfoDoc (List<Dictionary<string,object>> data)
	{
		allRowData = new List<InfoDocRow> ();
		foreach (var row in data) {
			allRowData.Add (new InfoDocRow (row));
		}
	}


	///////////
	// Reads //
	///////////

	/// <summary>
	/// Gets the row
	/// </summary>
	/// <returns> The row </returns>
	/// <param name="index"> The row index </param>
	public InfoDocRow GetRow (int index)
	{
		// Out of range indexes return null instead of throwing.
		if (index < 0 || index >= GetRowCount ()) {
			return null;
		}
		return allRowData [index];
	}

	/// <summary>
	/// Gets all rows
	/// </summary>
	/// <returns> A copied list of the row results </returns>
	public List<InfoDocRow> GetAllRows ()
	{
		return new List<InfoDocRow> (allRowData);
	}

	/// <summary>
	/// Gets the number of rows
	/// </summary>
	/// <returns> The number of rows </returns>
	public int GetRowCount ()
	{
		return allRowData.Count;
	}


	////////////////////
	// IEnumberable<> //
	////////////////////

	/// <summary>
	/// Gets the enumerator
	/// </summary>
	public IEnumerator<InfoDocRow> GetEnumerator ()
	{
		return allRowData.GetEnumerator ();
	}

	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator ()
	{
		return GetEnumerator ();
	}

}


public class KeyedInfoDoc : InfoDoc, IEnumerable<KeyValuePair<string, InfoDocRow>>
{

	/// <summary>
	/// The dictionary of rows mapped to a designated primary column, aka the keyed column
	/// </summary>
	protected Dictionary<string, InfoDocRow> allKeyedRowData;

	//////////////////
	// Constructors //
	//////////////////

	public KeyedInfoDoc (List<Dictionary<string,object>> data, string keyColumnName) : base(data)
	{
		allKeyedRowData = new Dictionary<string, InfoDocRow> ();
		foreach (var row in allRowData) {
			// Keys must be unique and present in every row; a duplicate key or a missing column
			// throws while building.
			allKeyedRowData.Add (row.GetCell<string> (keyColumnName), row);
		}
	}

	///////////
	// Reads //
	///////////

	/// <summary>
	/// Gets the row
	/// </summary>
	/// <returns> The row </returns>
	/// <param name="rowKey"> The name of key of the row </param>
	public InfoDocRow GetRow (string rowKey)
	{
		if (allKeyedRowData.ContainsKey (rowKey)) {
			return allKeyedRowData [rowKey];
		}
		return null;
	}

	/// <summary>
	/// Gets all keyed rows list
	/// </summary>
	/// <returns> A copied dictionary of [keyed row name, rows data] </returns>
	public Dictionary<string, InfoDocRow> GetAllKeyedRows ()
	{
		return new Dictionary<string, InfoDocRow> (allKeyedRowData);
	}


	////////////////////
	// IEnumberable<> //
	////////////////////

	/// <summary>
	/// Gets the enumerator
	/// </summary>
	public new IEnumerator<KeyValuePair<string, InfoDocRow>> GetEnumerator ()
	{
		return allKeyedRowData.GetEnumerator ();
	}

	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator ()
	{
		return GetEnumerator ();
	}

}

public class InfoDocRow
{

	private Dictionary<string, object> rowData;

	public InfoDocRow (Dictionary<string,object> data)
	{
		// The row keeps the given dictionary without copying it, while GetRowData returns a copy.
		rowData = data;
	}

	/// <summary>
	/// Gets the row data
	/// </summary>
	/// <returns> A copy of the row data </returns>
	public Dictionary<string,object> GetRowData ()
	{
		return new Dictionary<string, object> (rowData);
	}

	/// <summary>
	/// Queries if a column name exists
	/// </summary>
	/// <returns> Returns true if the column exists. False otherwise. </returns>
	/// <param name="columnName"> The column name to look up </param>
	public bool ColumnExists (string columnName)
	{
		return rowData.ContainsKey (columnName);
	}

	/// <summary>
	/// Gets a cell
	/// </summary>
	/// <returns> The cell </returns>
	/// <param name="columnName"> The column name </param>
	public T GetCell<T> (string columnName)
	{
		if (typeof(T).IsEnum) {
			// Enum columns are parsed from their text form, so a numeric string is also accepted
			// if it matches a value.
			return (T)Enum.Parse (typeof(T), rowData [columnName].ToString ());
		} else {
			// Throws if the column is missing or the value cannot be converted; use TryGetCell
			// when the cell may be absent.
			return (T)Convert.ChangeType (rowData [columnName], typeof(T));
		}
	}

	/// <summary>
	/// Queries if the column can chage to the given type
	/// </summary>
	/// <returns> Returns true if chaneable. False otherwise. </returns>
	/// <param name="columnName"> The column name </param>
	/// <param name="cellType"> The target chage type </param>
	public bool ValidateCell (Type cellType, string columnName)
	{
		if (!rowData.ContainsKey (columnName)) {
			Debug.LogError (columnName + " column not found.");
			return false;
		}
		try {		
			if (cellType.IsEnum) {
				Enum.Parse (cellType, rowData [columnName].ToString ());
			} else {
				Convert.ChangeType (rowData [columnName], cellType);
			}
		} catch (Exception e) {
			Debug.LogError ("ChangeType failed: " + e.ToString () + ": convert " + rowData [columnName].ToString () + " to " + cellType.ToString ());
			return false;
		}
		return true;
	}

	/// <summary>
	/// Gets a cell and if it cannot, outputs if it cannot and makes no changes to the reference cell
	/// </summary>
	/// <returns>Returns true if the cell change was able to be performed. False otherwise. </returns>
	/// <param name="columnName"> The column name </param>
	/// <param name="cell"> A reference to a changed cell value </param>
	public bool TryGetCell<T> (string columnName, out T cell, bool needToWarn = true)
	{
		// cell is reset to its default first, so on failure it holds default(T), not the caller's
		// earlier value.
		cell = default(T);
		if (!rowData.ContainsKey (columnName)) {
			if (needToWarn) {
				Debug.LogError (columnName + " column not found.");
			}
			return false;
		}
		try {		
			if (typeof(T).IsEnum) {
				cell = (T)Enum.Parse (typeof(T), rowData [columnName].ToString ());
			} else {
				cell = (T)Convert.ChangeType (rowData [columnName], typeof(T));
			}
		} catch (Exception e) {
			// With needToWarn false both a missing column and a failed conversion return false
			// silently.
			if (needToWarn) {
				Debug.LogWarning ("ChangeType failed: " + e.ToString () + ": convert " + rowData [columnName].ToString () + " to " + typeof(T).ToString ());
			}
			return false;
		}
		return true;
	}
}
