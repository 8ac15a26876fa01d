/*
 * Models the kind of a processing unit as one of six shared instances tagged 0 to 5, from Workflow
 * through UnresolvedReference. The integer tag is the only state: the Is properties, ToString,
 * equality, hashing and ordering all read it. Instances with equal tags are therefore
 * interchangeable whatever their reference. The object-typed and comparer-taking overloads forward
 * to or mirror the typed ones, and none of them consults the comparer.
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
    public sealed class ProcessingUnitKind : IEquatable<ProcessingUnitKind>, IStructuralEquatable, IComparable<ProcessingUnitKind>, IComparable, IStructuralComparable
    {
        internal readonly int _tag;

        private static readonly ProcessingUnitKind workflow = new ProcessingUnitKind(0);
        private static readonly ProcessingUnitKind commandLineTool = new ProcessingUnitKind(1);
        private static readonly ProcessingUnitKind expressionTool = new ProcessingUnitKind(2);
        private static readonly ProcessingUnitKind operation = new ProcessingUnitKind(3);
        private static readonly ProcessingUnitKind externalReference = new ProcessingUnitKind(4);
        private static readonly ProcessingUnitKind unresolvedReference = new ProcessingUnitKind(5);

        /// <summary>
        /// Internal, so only this assembly can create instances, and outside code goes through the
        /// six static properties.
        /// </summary>
        internal ProcessingUnitKind(int tag)
        {
            _tag = tag;
        }

        public static ProcessingUnitKind Workflow => workflow;

        public bool IsWorkflow => Tag == 0;

        public static ProcessingUnitKind CommandLineTool => commandLineTool;

        public bool IsCommandLineTool => Tag == 1;

        public static ProcessingUnitKind ExpressionTool => expressionTool;

        public bool IsExpressionTool => Tag == 2;

        public static ProcessingUnitKind Operation => operation;

        public bool IsOperation => Tag == 3;

        public static ProcessingUnitKind ExternalReference => externalReference;

        public bool IsExternalReference => Tag == 4;

        public static ProcessingUnitKind UnresolvedReference => unresolvedReference;

        public bool IsUnresolvedReference => Tag == 5;

        public int Tag => _tag;

        public override string ToString()
        {
            switch (_tag)
            {
                case 0: return "Workflow";
                case 1: return "CommandLineTool";
                case 2: return "ExpressionTool";
                case 3: return "Operation";
                case 4: return "ExternalReference";
                case 5: return "UnresolvedReference";
                // A tag outside 0 to 5 prints as its digits rather than a name.
                default: return _tag.ToString();
            }
        }

        public int CompareTo(ProcessingUnitKind obj)
        {
            if (obj == null)
            {
                return 1;
            }
            // Order follows the tag, so Workflow.CompareTo(Operation) is 0 - 3 = -3, which puts
            // Workflow first and UnresolvedReference last. Any instance is greater than null.
            return _tag - obj._tag;
        }

        public int CompareTo(object obj)
        {
            // A null object becomes a null cast and yields 1, while an object of another type
            // throws InvalidCastException.
            return CompareTo((ProcessingUnitKind)obj);
        }

        public int CompareTo(object obj, IComparer comp)
        {
            return CompareTo((ProcessingUnitKind)obj);
        }

        public int GetHashCode(IEqualityComparer comp)
        {
            return _tag;
        }

        public override int GetHashCode()
        {
            // Returning the tag keeps hashes equal whenever Equals is true.
            return _tag;
        }

        public bool Equals(object obj, IEqualityComparer comp)
        {
            return obj is ProcessingUnitKind other && _tag == other._tag;
        }

        public bool Equals(ProcessingUnitKind obj)
        {
            return obj != null && _tag == obj._tag;
        }

        public override bool Equals(object obj)
        {
            return obj is ProcessingUnitKind other && Equals(other);
        }
    }
}
