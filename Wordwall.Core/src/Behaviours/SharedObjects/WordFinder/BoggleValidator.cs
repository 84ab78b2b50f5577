/*
 * Checks whether a word can be traced through a square letter grid by adjacent moves, diagonals
 * included, without reusing a cell. Addletters must run first to set the grid and size.
 * IsStringValid upper-cases the word and tries every cell as a start, with visitedCells recording
 * the cells of the current path.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MILATOR.Wordwall.Core.Behaviours.SharedObjects.WordFinder
{
    class BoggleValidator : IKeystrokeValidator
    {
        private void FillLetterGrid(IEnumerable<char> letters)
        {
            var letterlist = letters.ToList();
            // The side is the truncated square root, so letter counts must be perfect squares,
            // such as 16 for a 4 by 4 grid.
            size = (int)Math.Sqrt(letterlist.Count());

            letterGrid = new char[size, size];
            visitedCells = new bool[size, size];

            int count = 0;
            foreach (var letter in letterlist)
            {
                // Letters go in row by row with the first index as the column, the same layout
                // BoggleSolutionFinder uses.
                int j = count % size;
                int i = count / size;
                letterGrid[j, i] = letter;
                count++;
            }
        }

        public void Addletters(IEnumerable<char> letterList)
        {
            FillLetterGrid(letterList);
        }

        public bool IsStringValid(string word)
        {
            for (int i = 0; i < size; i++)
            {
                for (int j = 0; j < size; j++)
                {
                    var visited = 0;

                    // Only the word is upper-cased, so it matches only grid letters stored in
                    // upper case; an empty word returns true at the first cell.
                    if (FindPath(i, j, 0, word.ToUpper(), visited))
                        return true;
                }
            }
            return false;
        }

        private bool FindPath(int x, int y, int placeInWord, string word, int placesVisited)
        {
            // Reaching one past the last letter means every letter was matched along the path.
            if (placeInWord >= word.Length) return true;

            if (x < 0 || y < 0 || x >= size || y >= size) return false;

            if (HasPlaceBeenVisitedBefore(x, y, placesVisited)) return false;

            // The letter is checked before the cell is marked, so a mismatch leaves callers
            // unaffected.
            if (word[placeInWord] != letterGrid[x, y])
                return false;

            // The mark is cleared again once the neighbours have been searched.
            visitedCells[x, y] = true;

            int pos = placeInWord + 1;
            // The || chain stops at the first neighbour that completes the word, so later
            // directions are not searched.
            var found = FindPath(x, y + 1, pos, word, placesVisited)
            || FindPath(x + 1, y + 1, pos, word, placesVisited)
            || FindPath(x + 1, y, pos, word, placesVisited)
            || FindPath(x + 1, y - 1, pos, word, placesVisited)
            || FindPath(x, y - 1, pos, word, placesVisited)
            || FindPath(x - 1, y - 1, pos, word, placesVisited)
            || FindPath(x - 1, y, pos, word, placesVisited)
            || FindPath(x - 1, y + 1, pos, word, placesVisited);
            visitedCells[x, y] = false;
            return found;
        }

        private int ConvertToBinaryDigit(int x, int y)
        {
            //find correct row
            var gridPos = y * size + x;
            //convert to binary digit
            return 1 << gridPos;
        }

        private bool HasPlaceBeenVisitedBefore(int x, int y, int placesVisited)
        {
            return visitedCells[x, y];
        }

        private char[,] letterGrid;
        private bool[,] visitedCells;
        int size;
    }
}
