/*
 * Solves an exact cover problem with dancing links. createDancingLinks turns the 0/1 Matrix into
 * circular four-way linked nodes under one header per column. search then picks columns, covers
 * them and recurses until no column is left, storing each chosen set of matrix rows as an answer
 * until maxAnsNumber answers exist. sparseMatrix must be set before solve, and getAns returns the
 * list that solve filled.
 */
using System.Collections.Generic;
using System;

public class DLX
{
    /// <summary>
    /// solve() uses whatever value this holds; solve(int) overwrites it for later calls too.
    /// </summary>
    public int maxAnsNumber=2;
    public Matrix sparseMatrix;
    private Node root;
    private List<Node> nodes;
    private List<Matrix> ans;

    public DLX()
    {
        nodes = new List<Node>();
        ans = new List<Matrix>();
    }


    public DLX(Matrix sparseMatrix)
    {
        nodes = new List<Node>();
        ans = new List<Matrix>();
        this.sparseMatrix = sparseMatrix;
    }

    public void solve(int maxAnsNumber)
    {
        this.maxAnsNumber = maxAnsNumber;
        solve();
    }

    public void solve()
    {
        ans.Clear();
        createDancingLinks(sparseMatrix);
        search(0);
    }

    void createDancingLinks(Matrix sparseMatrix)
    {
        // Header nodes have row 0 and columns numbered from 1, so the header for matrix column j
        // has col j+1.
        root = new Node(0, 0);
        Node tmp = root;

        // 创建链表的第一行，表头标记
        for (int i = 0; i < sparseMatrix.get(0).Length; i++)
        {
            tmp.right = new Node(0, i + 1);
            tmp.right.left = tmp;
            tmp.header = tmp;
            tmp = tmp.right;
        }

        // 构建第一行的循环链表
        tmp.right = root;
        tmp.right.left = tmp;

        // 循环建表
        for (int i = 0; i < sparseMatrix.length; i++)
        {

            // rowHead 始终位于表头上
            tmp = root.right;

            // first and next track the first and latest node placed in this row; they chain the
            // row's nodes left to right and then close the row into a loop.
            Node first = null, next = null;

            // 遍历矩阵的i行
            for (int j = 0; j < sparseMatrix.get(0).Length; j++)
            {
                if (sparseMatrix.get(i, j) == 1)
                {

                    // col 初始时位于表头，每找到一个非0位置时，向下移动一次
                    // 直到找到列尾，此时，col不再移动
                    Node col = tmp;
                    for (; col.down != null; col = col.down)
                    {

                    }

                    // 新建节点
                    col.down = new Node(tmp, i + 1, j + 1);

                    // 更新指向关系
                    col.down.up = col;

                    if (first == null)
                    {
                        first = col.down;
                    }

                    col.down.left = next;

                    if (next != null)
                    {
                        col.down.left.right = col.down;
                    }

                    next = col.down;

                    // 同一列的“1”的结点数增加
                    tmp.size++;
                }

                tmp = tmp.right;
            }

            // 第一个“1”的left设置
            if (next != null)
            {
                first.left = next;
                first.left.right = first;
            }
        }

        // 尾部结点的设置
        tmp = root.right;
        // Columns stay open-ended, with down null, while rows are added so each tail can be found
        // by walking. This pass closes every column into a circle through its header, and an empty
        // column's header ends up pointing to itself.
        for (int i = 0; i < sparseMatrix.get(0).Length; i++)
        {
            Node col = tmp;
            for (; col.down != null; col = col.down)
            {

            }
            col.down = tmp;
            col.down.up = col;
            tmp = tmp.right;
        }
    }

    void search(int k)
    {

        // 递归的跳出条件
        if (root.right == root)
        {

            // 获取解
            ans.Add(nodesToMatrix(sparseMatrix, nodes.GetRange(0, k)));
            return;
        }

        // select a column including the minimum number of 1s
        Node col = choose();
        cover(col);

        // 寻找合适的行
        for (Node row = col.down; row != col; row = row.down)
        {
            // nodes[k] holds the row chosen at depth k; a deeper attempt leaves stale entries past
            // the current depth, so a solution takes only the first k.
            if (nodes.Count>k)
            {
                nodes.RemoveAt(k);
            }
            nodes.Insert(k, row);

            // 从当前选择的行往右移动
            // 覆盖这些结点所在的列
            for (Node j = row.right; j != row; j = j.right)
            {
                cover(j.header);
            }

            // 递归下一列
            search(k + 1);
            if (ans.Count >= maxAnsNumber)
            {
                return;
            }
            // Uncovering walks left from the chosen row, undoing the covers made walking right in
            // reverse order so each link returns to the state it had.
            Node cols = nodes[k];

            // uncover column
            for (Node j = cols.left; j != cols; j = j.left)
            {
                uncover(j.header);
            }
        }

        uncover(col);
    }

    Node choose()
    {
        // Ties keep the leftmost column; a column of size 0 ends this branch at once because its
        // row loop runs no times.
        Node retNode = root.right;
        for (Node tmp = retNode.right; tmp != root; tmp = tmp.right)
        {
            if (retNode.size > tmp.size)
            {
                retNode = tmp;
            }
        }
        return retNode;
    }

    /**
     * cover the c Node
     *
     * @param c
     */
    void cover(Node c)
    {
        // Unlinks the header from the header ring, then removes every other node of each row in
        // this column from its own column, lowering those counts. The removed nodes keep their own
        // links, which uncover relies on.
        c.left.right = c.right;
        c.right.left = c.left;
        for (Node rowNode = c.down; rowNode != c; rowNode = rowNode.down)
        {
            for (Node rightNode = rowNode.right; rightNode != rowNode; rightNode = rightNode.right)
            {
                rightNode.up.down = rightNode.down;
                rightNode.down.up = rightNode.up;
                rightNode.header.size--;
            }
        }
    }

    /**
     * uncover the c Node
     *
     * @param c
     */
    void uncover(Node c)
    {
        c.left.right = c;
        c.right.left = c;
        // Runs in exactly the reverse order of cover, upward and leftward, so nodes are relinked
        // into the same positions they left.
        for (Node rowNode = c.up; rowNode != c; rowNode = rowNode.up)
        {
            for (Node leftNode = rowNode.left; leftNode != rowNode; leftNode = leftNode.left)
            {
                leftNode.up.down = leftNode;
                leftNode.down.up = leftNode;
                leftNode.header.size++;
            }
        }
    }

    /**
     * 将矩阵的关键行取出得到解数独
     *
     * @return Matrix 解数独的关键0/1矩阵
     */
    Matrix nodesToMatrix(Matrix sparseMatrix, List<Node> nodes)
    {
        // Answer rows appear in search order, not matrix order, and each row is a copy taken from
        // sparseMatrix.
        Matrix ret = new Matrix(nodes.Count);

        for (int i = 0; i < nodes.Count; i++)
        {
            int row = nodes[i].row - 1;
            ret.set(i, sparseMatrix.get(row));
        }
        return ret;
    }

    public List<Matrix> getAns()
    {
        return ans;
    }

}
