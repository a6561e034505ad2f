/*
 * Finds the largest all-true rectangle inside a sub-region of a bool grid. For each cell, it first
 * counts the run of consecutive true cells toward higher y. Then, from every start cell, it
 * extends along x, keeps the smallest run seen as the height, and records the largest area.
 * Results are in full-grid coordinates; an empty region or a region with no true cells returns an
 * all-zero SimpleRect.
 */
using UnityEngine;

public class MaxRectangle
{
    public MaxRectangle()
    {
    }


    public static SimpleRect MaximalRectangle(bool[,] grid,int sectionX,int sectionY,int sectionWidth,int sectionHeight) 
    {
        var result = new SimpleRect();

        var numRows = sectionWidth;
        var numCols = sectionHeight;
        if (numRows < 1 || numCols < 1)
        {
            Debug.Log("Empty grid!");
            return result;
        }
        int[,] intGrid = new int[numRows,numCols];
        for (int j = sectionX; j < numRows+sectionX; j++)
        {
            // Seeds the last y of each column, so the downward pass can add to it.
            intGrid[j-sectionX,numCols-1] = grid[j,sectionY+numCols-1] ? 1 : 0;
            for (int i = numCols + sectionY - 2; i >= sectionY; i--)
            {
                // Example: y values true, true, false, true from sectionY give runs of 2, 1, 0, 1.
                intGrid[j-sectionX,i-sectionY] = grid[j,i] ? 1 + intGrid[j-sectionX,i-sectionY+1] : 0;
            }
        }

        int maxArea = 0;
        for (int j = 0; j < numRows; j++)    // Check for maximal rectangle with base in row i
        {
            for (int i = 0; i < numCols; i++)
            {
                int minimum = intGrid[j,i];
                // Stops once a zero run is met, because no rectangle starting at j can extend past
                // it.
                for (int k = j; k < numRows && minimum > 0; k++)
                {
                    minimum = Mathf.Min(minimum, intGrid[k,i]);
                    int area = (k-j+1)*minimum;
                    // The strict comparison keeps the first rectangle found among those with equal
                    // area.
                    if (area > maxArea)
                    {
                        result.x = j+sectionX;
                        result.y = i+sectionY;
                        result.w = k-j+1;
                        result.h = minimum;
                        maxArea = area;
                    }
                }
            }
        }
        return result;
    }
}

/// <summary>
/// Plain mutable rectangle with its origin in x, y and its size in w, h, in grid cells.
/// </summary>
public class SimpleRect
{
    public SimpleRect()
    {
    }
    public SimpleRect(int x,int y,int w,int h)
    {
        this.x = x;
        this.y = y;
        this.w = w;
        this.h = h;
    }
    public int x;
    public int y;
    public int w;
    public int h;
    public override string ToString()
    {
        return "x: "+x + " y: "+y + " w: "+w + " h: "+h;
    }
}
