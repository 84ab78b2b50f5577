/*
 * Finds dictionary words that can be traced through a square letter grid by moving between
 * adjacent cells, diagonals included, without reusing a cell. Initialize sizes and fills the grid,
 * narrows the dictionary and runs a depth-first search from every cell into matchingPaths. It then
 * rebuilds the word list from those paths, longest first. GetPath reuses the same search and path
 * store, so it depends on size and letterGrid set by Initialize.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.Properties;

namespace MILATOR.Wordwall.Core.Behaviours.SharedObjects.WordFinder
{
    class BoggleSolutionFinder : ISolutionFinder, IPathFinder
    {
        public BoggleSolutionFinder(DictionaryHelper dictionaryHelper)
        {
            matchingPaths = new Dictionary<string, List<LetterPosition>>();
            matchingWords = new List<string>();
            this.dictionaryHelper = dictionaryHelper;
        }

        public void Initialize(List<char> letters)
        {
            var sw = new Stopwatch();

            sw.Start();

            // The side is found by trying 3 to 9, so only 9, 16 and so on up to 81 letters are
            // accepted; 16 gives 4, while 10 or 100 throws ArgumentOutOfRangeException.
            size = IntSqrt(letters.Count);

            letterGrid = new char[size, size];

            if (wordToFind != null)
            {
                dictionary = new List<string> { wordToFind };
            }
            else
            {
                dictionary = dictionaryHelper.GetReducedDictionary(letters);
            }

            int count = 0;
            foreach(var letter in letters)
            {
                // Letters fill the grid row by row, with x as the column: on a 4 by 4 grid, the
                // letter at index 5 lands at x 1, y 1.
                letterGrid[count % size, count / size] = letter;
                count++;
            }

            MatchWords();

            // Paths are ordered by cell count descending, and since each cell holds one character,
            // the rebuilt words come out longest first.
            var matchedValues = matchingPaths.Values.ToList().OrderByDescending(v => v.Count);

            foreach (var value in matchedValues)
            {
                var wordFromPath = string.Empty;
                foreach (var item in value)
                {
                    wordFromPath += letterGrid[item.X, item.Y];
                }

                matchingWords.Add(wordFromPath);
            }

            sw.Stop();
        }

        private int IntSqrt(int x)
        {
            for(int i = MinimumLength; i < MaximumLength; i++)
            {
                if(i * i == x)
                {
                    return i;
                }
            }

            throw new ArgumentOutOfRangeException();
        }

        private void FindPath(int x, int y, string wordUntilNow, int visitedBitfield, ref List<LetterPosition> path, ref List<string> dictionaryIn)
        {
            // Nothing is explored past a 10-letter prefix, so words longer than MaximumLength are
            // never found.
            if (wordUntilNow.Length >= MaximumLength)
            {
                return;
            }

            if (x < 0 || y < 0 || x >= size || y >= size) return;

            // Each cell may be used once per path; the current path lists the cells used so far.
            if (path.Any(p => p.X == x && p.Y == y)) return;

            visitedBitfield |= PositionToBitfield(x, y);

            path.Add(new LetterPosition(x, y));
            //Add letter from letterGrid
            var wordWithAddition = wordUntilNow + letterGrid[x, y];

            // The prefix tested is the one built before this cell's letter, so at a start cell the
            // empty prefix matches any word. On a miss, the pushed cell is popped so path again
            // matches the caller's prefix.
            if (!dictionaryIn.Any(w => w.StartsWith(wordUntilNow)))
            {
                path.RemoveAt(path.Count - 1);
                return;
            }
            //Check if in dictionary add it to matchingWords
            if (!matchingPaths.ContainsKey(wordWithAddition) && wordWithAddition.Length >= MinimumLength && dictionaryIn.Contains(wordWithAddition))
            {
                matchingPaths.Add(wordWithAddition, new List<LetterPosition>(path));
            }

            // The eight neighbours are tried in turn, starting at y + 1 and turning through the x
            // + 1, y - 1 and x - 1 sides; calls outside the grid return at once.
            FindPath(x, y + 1, wordWithAddition, visitedBitfield, ref path, ref dictionaryIn);
            FindPath(x + 1, y + 1, wordWithAddition, visitedBitfield, ref path, ref dictionaryIn);
            FindPath(x + 1, y, wordWithAddition, visitedBitfield, ref path, ref dictionaryIn);
            FindPath(x + 1, y - 1, wordWithAddition, visitedBitfield, ref path, ref dictionaryIn);
            FindPath(x, y - 1, wordWithAddition, visitedBitfield, ref path, ref dictionaryIn);
            FindPath(x - 1, y - 1, wordWithAddition, visitedBitfield, ref path, ref dictionaryIn);
            FindPath(x - 1, y, wordWithAddition, visitedBitfield, ref path, ref dictionaryIn);
            FindPath(x - 1, y + 1, wordWithAddition, visitedBitfield, ref path, ref dictionaryIn);

            // Popping this cell on the way out restores path to the caller's prefix, which the
            // reuse check above relies on.
            path.RemoveAt(path.Count - 1);
        }

        private int PositionToBitfield(int x, int y)
        {
            var gridPos = y * size + x;
            return 1 << gridPos;
        }

        private bool HasPlaceBeenVisitedBefore(int x, int y, int visitedBitfield)
        {
            var requestedBit = PositionToBitfield(x, y);
            return (visitedBitfield & requestedBit) != 0;
        }

        private char[,] letterGrid;

        private int size;

        List<string> dictionary;

        private void MatchWords()
        {
            for (int i = 0; i < size; i++)
            {
                for (int j = 0; j < size; j++)
                {
                    var path = new List<LetterPosition>();
                    FindPath(j, i, string.Empty, 0,ref path, ref dictionary);
                }
            }
        }


        public List<string> GetWords()
        {
            return matchingWords;
        }

        /// <summary>
        /// The word is searched as given against the grid letters as stored. The result is null
        /// when no path of 3 to 10 cells spells it. A word already found by Initialize returns the
        /// path stored then, because matchingPaths keeps the first path per word.
        /// </summary>
        public List<LetterPosition> GetPath(string word)
        {
            var wordsList = new List<string> {word};

            for (int i = 0; i < size; i++)
            {
                for (int j = 0; j < size; j++)
                {
                    var path = new List<LetterPosition>();
                    FindPath(j, i, string.Empty, 0,ref path, ref wordsList);
                }
            }

            List<LetterPosition> positionList;

            matchingPaths.TryGetValue(word, out positionList);

            return positionList;
        }

        /// <summary>
        /// These bounds also limit the grid side accepted by IntSqrt, so changing them changes
        /// which letter counts Initialize takes.
        /// </summary>
        private const int MaximumLength = 10;
        private const int MinimumLength = 3;


        readonly Dictionary<string,List<LetterPosition>> matchingPaths;
        List<string> matchingWords;
        string wordToFind;
        readonly DictionaryHelper dictionaryHelper;

    }
}
