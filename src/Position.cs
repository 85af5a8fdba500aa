/// <summary>
/// A board square. Its tag is (row+1)*100+(cell+1), so "305" is row 2, cell 4, and "0" is PositionNone.
/// </summary>
public struct Position
{
	public int row;
	public int cell;

	public static readonly Position PositionNone = new Position(-1, -1);

	public Position(int row, int cell)
	{
		this.row = row;
		this.cell = cell;
	}

	/// <summary>A tag that is no number, such as a piece's, gives PositionNone.</summary>
	public Position(string tag)
	{
		int t;
		int.TryParse(tag, out t);
		row = t / 100 - 1;
		cell = t % 100 - 1;
	}

	public string ToTag()
	{
		return ((row + 1) * 100 + cell + 1).ToString();
	}

	public static bool operator ==(Position a, Position b) { return a.row == b.row && a.cell == b.cell; }
	public static bool operator !=(Position a, Position b) { return !(a == b); }
	public override bool Equals(object o) { return o is Position && (Position)o == this; }
	public override int GetHashCode() { return row * 100 + cell; }
	public override string ToString() { return ToTag(); }
}
