/*
 * Tests SudokuCore and DLX directly, with no scene. One test checks that each level gets its clue
 * count and a single solution, another that an ambiguous puzzle yields two solutions, and the last
 * that a dead-end branch leaves no rows in the DLX answer.
 */
using System.Linq;
using Xunit;

public class SudokuCoreTests
{
    [Theory]
    [InlineData(1, 42)]
    [InlineData(2, 36)]
    [InlineData(3, 30)]
    [InlineData(4, 26)]
    [InlineData(9, 36)]
    public void InitMakesAPuzzleOfTheLevelsClueCountWhoseOnlySolutionIsItsAnswer(int level, int clues)
    {
        SudokuCore core = new SudokuCore();
        core.init(level);
        int[][] puzzle = core.getPuz().toArray();
        int[][] answer = core.getAns().toArray();
        Assert.Equal(clues, puzzle.Sum(row => row.Count(n => n > 0)));
        // Every clue must equal the answer digit in its cell.
        Assert.All(Enumerable.Range(0, 81), i => Assert.True(puzzle[i / 9][i % 9] == 0 || puzzle[i / 9][i % 9] == answer[i / 9][i % 9]));

        // A fresh SudokuCore solving the puzzle must find exactly one solution, equal to the
        // generated answer.
        var solutions = new SudokuCore().solve(core.getPuz());
        Assert.Single(solutions);
        Assert.Equal(answer, solutions[0].toArray());
    }

    [Fact]
    public void SolveReturnsTwoSolutionsOfAnAmbiguousPuzzle()
    {
        SudokuCore core = new SudokuCore();
        core.init(1);
        Matrix puzzle = new Matrix(core.getAns().toArray());
        // Emptying a rectangle of two digits on two rows, two columns and two boxes leaves two fillings.
        int[][] a = puzzle.toArray();
        // Finds two rows in one band and two columns in different stacks whose four corners hold
        // digits x, y / y, x; swapping them keeps every row, column and box valid.
        var corner = (from r1 in Enumerable.Range(0, 9) from r2 in Enumerable.Range(0, 9) from c1 in Enumerable.Range(0, 9) from c2 in Enumerable.Range(0, 9)
                      where r1 / 3 == r2 / 3 && r1 < r2 && c1 / 3 != c2 / 3 && a[r1][c1] == a[r2][c2] && a[r1][c2] == a[r2][c1]
                      select (r1, r2, c1, c2)).First();
        foreach ((int r, int c) in new[] { (corner.r1, corner.c1), (corner.r1, corner.c2), (corner.r2, corner.c1), (corner.r2, corner.c2) })
        {
            puzzle.set(r, c, 0);
        }
        Assert.Equal(2, new SudokuCore().solve(puzzle).Count);
    }

    [Fact]
    public void DlxSolutionHoldsOnlyItsOwnRowsAfterADeeperBranchFailed()
    {
        // Column A's first row leads two levels deep to a dead end; its second row alone covers all.
        DLX dlx = new DLX(new Matrix(new[] { new[] { 1, 0, 0, 0 }, new[] { 1, 1, 1, 1 }, new[] { 0, 1, 1, 0 }, new[] { 0, 0, 1, 1 }, new[] { 0, 1, 0, 1 } }));
        dlx.solve();
        Assert.Equal(new[] { new[] { 1, 1, 1, 1 } }, Assert.Single(dlx.getAns()).toArray());
    }
}
