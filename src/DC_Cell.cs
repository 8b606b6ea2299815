/// <summary>
/// A puzzle cell's place on the board and the sizes it is cut from, in pixels of the picture.
/// </summary>
public class DC_Cell
{
    /// <summary>
    /// Column and row on the board, counted from the top left.
    /// </summary>
    public int posX;
    public int posY;

    /// <summary>
    /// Columns and rows of the board.
    /// </summary>
    public int sizeBoardX;
    public int sizeBoardY;

    /// <summary>
    /// Size of one cell.
    /// </summary>
    public int sizeCellX;
    public int sizeCellY;

    /// <summary>
    /// Size of the whole picture.
    /// </summary>
    public float sizePictX;
    public float sizePictY;
}
