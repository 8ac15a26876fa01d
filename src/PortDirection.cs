/*
 * Represents a port's direction as one of two shared instances, tagged 0 for Input and 1 for
 * Output. Equality, hashing, ordering and text all come from the integer tag alone. Two instances
 * with the same tag therefore act as one value, even if they were built separately.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace ARCtrl.WorkflowGraph
{
    [Serializable]
    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class PortDirection : IEquatable<PortDirection>, IStructuralEquatable, IComparable<PortDirection>, IComparable, IStructuralComparable
    {
        internal readonly int _tag;

        private static readonly PortDirection input = new PortDirection(0);
        private static readonly PortDirection output = new PortDirection(1);

        internal PortDirection(int tag)
        {
            _tag = tag;
        }

        public static PortDirection Input => input;

        public bool IsInput => Tag == 0;

        public static PortDirection Output => output;

        public bool IsOutput => Tag == 1;

        public int Tag => _tag;

        public override string ToString()
        {
            switch (_tag)
            {
                case 0: return "Input";
                case 1: return "Output";
                // A tag other than 0 or 1 prints as its number.
                default: return _tag.ToString();
            }
        }

        public int CompareTo(PortDirection obj)
        {
            if (obj == null)
            {
                return 1;
            }
            // Ordering follows the tag, so Input sorts before Output: Input.CompareTo(Output) is 0
            // - 1 = -1. Every instance ranks above null.
            return _tag - obj._tag;
        }

        public int CompareTo(object obj)
        {
            // A null object casts to null and returns 1, while an object of another type throws
            // InvalidCastException at the cast.
            return CompareTo((PortDirection)obj);
        }

        public int CompareTo(object obj, IComparer comp)
        {
            return CompareTo((PortDirection)obj);
        }

        public int GetHashCode(IEqualityComparer comp)
        {
            return _tag;
        }

        public override int GetHashCode()
        {
            return _tag;
        }

        public bool Equals(object obj, IEqualityComparer comp)
        {
            return obj is PortDirection other && _tag == other._tag;
        }

        public bool Equals(PortDirection obj)
        {
            return obj != null && _tag == obj._tag;
        }

        public override bool Equals(object obj)
        {
            return obj is PortDirection other && Equals(other);
        }
    }
}
