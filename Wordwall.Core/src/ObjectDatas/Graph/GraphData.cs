/*
 * Stores per-category counts for a graph, keyed by an integer index, and derives totals,
 * percentages, pie angles and a running maximum from them. Categories are added once with
 * CreateCategoryData. After that, values change through IncrementValue, DecrementValue, SetValue
 * or Reset, and each raises HasChanged when it acts. BarData objects share one instance and each
 * reads its own index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MILATOR.Wordwall.Core.ContentDatas;

namespace MILATOR.Wordwall.Core.ObjectDatas.Graph
{
    public class GraphData
    {
        public event EventHandler HasChanged;

        private readonly Dictionary<int, Category> values;
        /// <summary>
        /// Holds the highest value seen since construction, and UpdateMax only ever raises it. With
        /// values 3 and 5, then SetValue on the 5 to 2, GetMax still returns 5; Reset does not
        /// lower it either.
        /// </summary>
        private int max;

        public GraphData()
        {
            this.values = new Dictionary<int, Category>();
        }

        private class Category
        {
            /// <summary>
            /// Takes startingValue as given. Only SetValue, which ignores negatives, and
            /// DecrementValue, which stops at zero, keep the value from going below zero.
            /// </summary>
            public Category(string label, int startingValue)
            {
                this.Value = startingValue;
                this.Label = label;
            }

            public int Value { get; private set; }

            public string Label { get; private set; }

            public void IncrementValue()
            {
                this.Value += 1;
            }

            public void DecrementValue()
            {
                if (this.Value > 0)
                    this.Value -= 1;
            }

            public void SetValue(int value)
            {
                if (value >= 0)
                    this.Value = value;
            }
        }

        public bool UserContentEntered { get; private set; }

        public void Reset()
        {
            foreach(var kv in this.values)
            {
                kv.Value.SetValue(0);
            }
            
            this.OnHasChanged(EventArgs.Empty);
        }

        public void CreateCategoryData(int index, string label, int value)
        {
            // A repeated index is ignored, so the first label and value stay, and no HasChanged is
            // raised here.
            if (!this.values.ContainsKey(index))
            {
                var c = new Category(label, value);
                this.values.Add(index, c);

                this.UpdateMax();
            }


        }

        public void InitialContentEntryFinished()
        {
            // This is true when any category is above zero at the moment of the call. It is not
            // recomputed as values change later.
            this.UserContentEntered = this.values.Select(k => k.Value).Any(v => v.Value > 0);
        }

        public int GetCategories()
        {
            return this.values.Count;
        }

        public int GetTotal()
        {
            return this.values.Sum(t => t.Value.Value);
        }

        public int GetMax()
        {
            return this.max;
        }

        public int GetMin()
        {
            // With no categories, LINQ's Min throws InvalidOperationException, so call this only
            // after CreateCategoryData.
            return this.values.Min(t => t.Value.Value);
        }

        private bool Contains(int index)
        {
            return this.values.ContainsKey(index);
        }

        private void UpdateMax()
        {
            // Every caller runs this only after adding or finding an entry, so the dictionary is
            // never empty when Max runs.
            var max = this.values.Max(v => v.Value.Value);
            if (max > this.max)
                this.max = max;
        }

        public void IncrementValue(int index)
        {
            if (this.Contains(index))
            {
                this.values[index].IncrementValue();

                this.UpdateMax();

                this.OnHasChanged(EventArgs.Empty);
            }
        }

        public void DecrementValue(int index)
        {
            if (this.Contains(index))
            {
                this.values[index].DecrementValue();

                this.OnHasChanged(EventArgs.Empty);
            }
        }

        public string GetLabel(int index)
        {
            if (this.Contains(index))
                return this.values[index].Label;

            return string.Empty;
        }

        public int GetValue(int index)
        {
            if (this.Contains(index))
                return this.values[index].Value;

            return 0;
        }

        public int GetPercent(int index)
        {
            var score = this.GetValue(index);
            var total = this.GetTotal();

            if (total == 0)
                return 0;

            // Integer division truncates: values 1, 1 and 1 give 33 each, which sums to 99.
            return (score * 100) / total;
        }

        public void SetValue(int index, int value)
        {
            if (this.Contains(index))
            {
                this.values[index].SetValue(value);

                this.UpdateMax();

                this.OnHasChanged(EventArgs.Empty);
            }
        }

        public double GetPositionAngle(int index)
        {
            double retAngle = 0.0;
            // Sums the shares of every present category below index. With 1 at index 0 and 3 at
            // index 1, index 1 starts at 360 × 1/4 = 90 degrees.
            for (int i = 0; i < index; i++)
            {
                if (this.Contains(i))
                {
                    retAngle += 360.0 * ((double)this.values[i].Value / this.GetTotal());
                }
            }

            return retAngle;
        }

        protected void OnHasChanged(EventArgs e)
        {
            if (this.HasChanged != null)
                this.HasChanged(this, e);
        }
    }
}
