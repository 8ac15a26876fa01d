using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

namespace ARCtrl.WorkflowGraph
{
    /// <summary>
    /// What a graph node is: a processing unit of some ProcessingUnitKind (tag 0), a step inside a
    /// workflow (tag 1), or a port with a PortDirection (tag 2). Equality and hashing read the tag
    /// and the carried value; there is no ordering.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class NodeKind : IEquatable<NodeKind>, IStructuralEquatable
    {
        internal readonly int _tag;

        /// <summary>
        /// The ProcessingUnitKind for tag 0, the PortDirection for tag 2, null for Step.
        /// </summary>
        private readonly object item;

        private static readonly NodeKind step = new NodeKind(1, null);

        internal NodeKind(int tag, object item)
        {
            _tag = tag;
            this.item = item;
        }

        public static NodeKind NewProcessingUnit(ProcessingUnitKind item) => new NodeKind(0, item);

        public static NodeKind Step => step;

        public static NodeKind NewPort(PortDirection item) => new NodeKind(2, item);

        public int Tag => _tag;

        public override string ToString()
        {
            switch (_tag)
            {
                case 0: return "ProcessingUnit " + item;
                case 1: return "Step";
                case 2: return "Port " + item;
                default: return _tag.ToString();
            }
        }

        public int GetHashCode(IEqualityComparer comp)
        {
            if (item == null)
            {
                return _tag;
            }
            return -1640531527 + (comp.GetHashCode(item) + ((_tag << 6) + (_tag >> 2)));
        }

        public override int GetHashCode()
        {
            return GetHashCode(EqualityComparer<object>.Default);
        }

        public bool Equals(object obj, IEqualityComparer comp)
        {
            return obj is NodeKind other && _tag == other._tag && comp.Equals(item, other.item);
        }

        public bool Equals(NodeKind obj)
        {
            return obj != null && _tag == obj._tag && object.Equals(item, obj.item);
        }

        public override bool Equals(object obj)
        {
            return obj is NodeKind other && Equals(other);
        }
    }
}
