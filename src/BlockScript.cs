/// <summary>
/// One block of the map: Id is the Tiled tile id, IsBom a bomb lying on it.
/// </summary>
public class BlockScript : CellInfor {

	public int Id;

	public bool IsBom;
}
