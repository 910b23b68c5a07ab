using UnityEngine;

/// <summary>
/// A cell of the grid: Row counts down from the top, Coll across from the left.
/// </summary>
public class CellInfor : MonoBehaviour {

	public int Row;

	public int Coll;
}
