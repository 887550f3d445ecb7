/// <summary>
/// A dancing-links cell in four circular lists; data nodes hold a 1-based row and col plus their
/// column header, while headers keep the column's node count in size.
/// </summary>
public class Node
{
    // 水平和垂直长度
    public int size;

    // 行和列索引
    public int row;

    public int col;

    // 增、减、删和恢复时的对应的邻接节点
    public Node up;

    public Node down;

    public Node left;

    public Node right;

    // 列表头或行表头，认为列表头时其header为其本身
    public Node header;

    public Node(int row, int col)
    {
        this.row = row;
        this.col = col;
    }

    public Node(Node header, int row, int col)
    {
        this.row = row;
        this.col = col;
        this.header = header;
    }
}
