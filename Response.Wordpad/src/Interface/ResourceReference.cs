/*
 * A resource reference starts as an offset relative to its unit and later gets an absolute id. It
 * gets that id either by adding a base offset or by taking the id of another reference that it
 * copies. ApplyOffset and CopyOffset both throw if the copy source has no id yet, so every source
 * must be resolved before the references that copy from it.
 */
using System;

namespace MILATOR.Response.Wordpad.Interface
{
    public class ResourceReference
    {
        public ResourceReference(int relativeOffset, string debugLabel = null)
        {
            // A negative relative offset is rejected at once, so every relative offset is zero or
            // more.
            if (relativeOffset < 0)
                throw new ArgumentOutOfRangeException("relative offset cannot be negative");

            RelativeOffset = relativeOffset;
            AbsoluteId = null;
            CopySource = null;
            DebugLabel = debugLabel;
        }

        public string DebugLabel { get; private set; }

        public int RelativeOffset { get; private set; }

        public int? AbsoluteId { get; private set; }

        public ResourceReference CopySource { get; set; }

        /// <summary>
        /// A copying reference ignores its own offset and takes the source id. Otherwise the id is
        /// the relative offset plus the unit offset: relative 3 with unit offset 10 gives 13, which
        /// passes when maxId is 15, while relative 6 would give 16 and throw.
        /// </summary>
        public void ApplyOffset(int unitOffset, int maxId)
        {
            if (CopySource != null)
            {
                if (CopySource.AbsoluteId == null)
                    throw new InvalidOperationException("copy source not resolved");

                AbsoluteId = CopySource.AbsoluteId;
            }
            else
            {
                AbsoluteId = RelativeOffset + unitOffset;

                if ((AbsoluteId > maxId) && (AbsoluteId != null))
                    throw new ArgumentOutOfRangeException("calculated Id out of range");
            }
        }

        /// <summary>
        /// Unlike ApplyOffset, this leaves AbsoluteId unchanged when there is no copy source.
        /// </summary>
        public void CopyOffset()
        {
            if (CopySource!= null)
            {
                if (CopySource.AbsoluteId == null)
                    throw new InvalidOperationException("copy source not resolved");

                AbsoluteId = CopySource.AbsoluteId;
            }
        }

        /// <summary>
        /// Produces text such as "[spr0:ID=13:Offset=3]"; before resolution the ID part is empty.
        /// </summary>
        public override string ToString()
        {
            if (DebugLabel == null)
                return "[ID=" + AbsoluteId + ":Offset=" + RelativeOffset + "]";
            else
                return "[" + DebugLabel + ":ID=" + AbsoluteId + ":Offset=" + RelativeOffset + "]";
        }
    }
}
