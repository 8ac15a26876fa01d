/*
 * Defines two immutable record types for a workflow graph: an issue with a kind, a message and an
 * optional scope and reference, and a node with an id, a kind, a label, an optional owner node id,
 * an optional reference and optional dynamic metadata. Each value gets all its fields from its
 * constructor or static create and never changes afterwards. Both types give structural equality
 * and hashing over all their fields, and the issue type also orders issues field by field so they
 * can be sorted. ToString on either type prints the whole record with F# structured formatting.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using Microsoft.FSharp.Core;
using static Microsoft.FSharp.Core.LanguagePrimitives;

namespace ARCtrl.WorkflowGraph
{
    /// <summary>
    /// An immutable issue record whose equality, hash and ordering all use the same four fields.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class GraphBuildIssue : IEquatable<GraphBuildIssue>, IStructuralEquatable, IComparable<GraphBuildIssue>, IComparable, IStructuralComparable
    {
        private readonly GraphIssueKind kind;
        private readonly string message;
        private readonly FSharpOption<string> scope;
        private readonly FSharpOption<string> reference;

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public GraphIssueKind Kind => kind;
        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public string Message => message;
        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public FSharpOption<string> Scope => scope;
        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public FSharpOption<string> Reference => reference;

        [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(GraphBuildIssue))]
        public GraphBuildIssue(GraphIssueKind kind, string message, FSharpOption<string> scope, FSharpOption<string> reference)
        {
            this.kind = kind;
            this.message = message;
            this.scope = scope;
            this.reference = reference;
        }

        /// <summary>
        /// Callers from F# may leave out scope and reference, and those fields then hold None.
        /// </summary>
        public static GraphBuildIssue create(GraphIssueKind kind, string message, [OptionalArgument] FSharpOption<string> scope, [OptionalArgument] FSharpOption<string> reference)
        {
            return new GraphBuildIssue(kind, message, scope, reference);
        }

        public override string ToString()
        {
            // The "%+A" format prints every field of the record by name, so the text changes
            // whenever a field is added.
            var format = new PrintfFormat<FSharpFunc<GraphBuildIssue, string>, Unit, string, string, GraphBuildIssue>("%+A");
            return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<GraphBuildIssue, string>>(format).Invoke(this);
        }

        public int CompareTo(GraphBuildIssue obj)
        {
            // Null sorts before any issue, so a real issue compared with null gives 1.
            if (obj == null)
            {
                return 1;
            }
            return CompareFields(obj, LanguagePrimitives.GenericComparer);
        }

        public int CompareTo(object obj)
        {
            // A non-null object of another type makes the cast throw InvalidCastException, while
            // null gets through the cast and reaches the null check.
            return CompareTo((GraphBuildIssue)obj);
        }

        public int CompareTo(object obj, IComparer comp)
        {
            // This overload lets a caller supply the comparer, which is passed on to kind, scope
            // and reference.
            var other = (GraphBuildIssue)obj;
            if (other == null)
            {
                return 1;
            }
            return CompareFields(other, comp);
        }

        private int CompareFields(GraphBuildIssue other, IComparer comp)
        {
            // The keys are checked in order, kind, then message, then scope, then reference, and
            // the first non-zero result decides; for example, with equal kinds and messages "a"
            // and "b", the result is negative and scope is never read.
            int result = kind.CompareTo(other.kind, comp);
            if (result != 0)
            {
                return result;
            }
            // Ordinal comparison works on UTF-16 code units and ignores culture, so "B" (66) sorts
            // before "a" (97).
            result = string.CompareOrdinal(message, other.message);
            if (result != 0)
            {
                return result;
            }
            result = HashCompare.GenericComparisonWithComparerIntrinsic(comp, scope, other.scope);
            if (result != 0)
            {
                return result;
            }
            return HashCompare.GenericComparisonWithComparerIntrinsic(comp, reference, other.reference);
        }

        public int GetHashCode(IEqualityComparer comp)
        {
            // Fields are folded in from reference back to kind, and each step feeds the running
            // hash into the next one.
            int hash = 0;
            hash = CombineHash(hash, HashCompare.GenericHashWithComparerIntrinsic(comp, reference));
            hash = CombineHash(hash, HashCompare.GenericHashWithComparerIntrinsic(comp, scope));
            // The message is hashed with string.GetHashCode and not with comp, which matches
            // Equals comparing messages with string.Equals.
            hash = CombineHash(hash, message == null ? 0 : message.GetHashCode());
            hash = CombineHash(hash, kind.GetHashCode(comp));
            return hash;
        }

        private static int CombineHash(int hash, int value)
        {
            // Arithmetic wraps on overflow in C#'s default unchecked context; tracing one step
            // from hash 0 with value 5 gives -1640531527 + (5 + (0 + 0)) = -1640531522.
            return -1640531527 + (value + ((hash << 6) + (hash >> 2)));
        }

        public override int GetHashCode()
        {
            // The generic equality comparer makes the plain hash match Equals(object), so issues
            // work as keys in dictionaries and sets.
            return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }

        public bool Equals(object obj, IEqualityComparer comp)
        {
            var other = obj as GraphBuildIssue;
            if (other == null)
            {
                return false;
            }
            // Equality checks the same fields as ordering but stops at the first mismatch; the
            // message uses ordinal equality, just as it uses ordinal ordering.
            return kind.Equals(other.kind, comp)
                && string.Equals(message, other.message)
                && HashCompare.GenericEqualityWithComparerIntrinsic(comp, scope, other.scope)
                && HashCompare.GenericEqualityWithComparerIntrinsic(comp, reference, other.reference);
        }

        public bool Equals(GraphBuildIssue obj)
        {
            if (obj == null)
            {
                return false;
            }
            // Without a comparer, the option fields use F# default structural equality.
            return kind.Equals(obj.kind)
                && string.Equals(message, obj.message)
                && HashCompare.GenericEqualityERIntrinsic(scope, obj.scope)
                && HashCompare.GenericEqualityERIntrinsic(reference, obj.reference);
        }

        public override bool Equals(object obj)
        {
            var other = obj as GraphBuildIssue;
            // Null or an object of any other type is never equal to an issue.
            if (other != null)
            {
                return Equals(other);
            }
            return false;
        }
    }

    /// <summary>
    /// A node record that supports equality and hashing but has no ordering, so nodes can be keys
    /// but cannot be sorted directly.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class WorkflowGraphNode : IEquatable<WorkflowGraphNode>, IStructuralEquatable
    {
        private readonly string id;
        private readonly NodeKind kind;
        private readonly string label;
        private readonly FSharpOption<string> ownerNodeId;
        private readonly FSharpOption<string> reference;
        /// <summary>
        /// Metadata is part of equality and the hash, so two nodes with the same id but different
        /// metadata are unequal.
        /// </summary>
        private readonly FSharpOption<DynamicObj.DynamicObj> metadata;

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public string Id => id;
        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public NodeKind Kind => kind;
        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public string Label => label;
        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public FSharpOption<string> OwnerNodeId => ownerNodeId;
        [CompilationMapping(SourceConstructFlags.Field, 4)]
        public FSharpOption<string> Reference => reference;
        [CompilationMapping(SourceConstructFlags.Field, 5)]
        public FSharpOption<DynamicObj.DynamicObj> Metadata => metadata;

        [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(WorkflowGraphNode))]
        public WorkflowGraphNode(string id, NodeKind kind, string label, FSharpOption<string> ownerNodeId, FSharpOption<string> reference, FSharpOption<DynamicObj.DynamicObj> metadata)
        {
            this.id = id;
            this.kind = kind;
            this.label = label;
            this.ownerNodeId = ownerNodeId;
            this.reference = reference;
            this.metadata = metadata;
        }

        /// <summary>
        /// F# callers may leave out the owner node id, reference and metadata, and each then holds
        /// None.
        /// </summary>
        public static WorkflowGraphNode create(string id, NodeKind kind, string label, [OptionalArgument] FSharpOption<string> ownerNodeId, [OptionalArgument] FSharpOption<string> reference, [OptionalArgument] FSharpOption<DynamicObj.DynamicObj> metadata)
        {
            return new WorkflowGraphNode(id, kind, label, ownerNodeId, reference, metadata);
        }

        public override string ToString()
        {
            var format = new PrintfFormat<FSharpFunc<WorkflowGraphNode, string>, Unit, string, string, WorkflowGraphNode>("%+A");
            // Printing includes the metadata object as well, so its contents appear in the text.
            return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<WorkflowGraphNode, string>>(format).Invoke(this);
        }

        public int GetHashCode(IEqualityComparer comp)
        {
            int hash = 0;
            // As in the issue type, fields are folded in reverse declaration order, from metadata
            // back to id.
            hash = CombineHash(hash, HashCompare.GenericHashWithComparerIntrinsic(comp, metadata));
            hash = CombineHash(hash, HashCompare.GenericHashWithComparerIntrinsic(comp, reference));
            hash = CombineHash(hash, HashCompare.GenericHashWithComparerIntrinsic(comp, ownerNodeId));
            // Null label and id strings hash as 0, so a node with null strings can still be
            // hashed.
            hash = CombineHash(hash, label == null ? 0 : label.GetHashCode());
            hash = CombineHash(hash, kind.GetHashCode(comp));
            hash = CombineHash(hash, id == null ? 0 : id.GetHashCode());
            return hash;
        }

        private static int CombineHash(int hash, int value)
        {
            return -1640531527 + (value + ((hash << 6) + (hash >> 2)));
        }

        public override int GetHashCode()
        {
            return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }

        public bool Equals(object obj, IEqualityComparer comp)
        {
            var other = obj as WorkflowGraphNode;
            if (other == null)
            {
                return false;
            }
            // The id is compared first, so nodes with different ids stop the check before label,
            // options or metadata are looked at.
            return string.Equals(id, other.id)
                && kind.Equals(other.kind, comp)
                && string.Equals(label, other.label)
                && HashCompare.GenericEqualityWithComparerIntrinsic(comp, ownerNodeId, other.ownerNodeId)
                && HashCompare.GenericEqualityWithComparerIntrinsic(comp, reference, other.reference)
                && HashCompare.GenericEqualityWithComparerIntrinsic(comp, metadata, other.metadata);
        }

        public bool Equals(WorkflowGraphNode obj)
        {
            if (obj == null)
            {
                return false;
            }
            // This overload uses F# default equality for the option fields, including metadata,
            // with no comparer passed in.
            return string.Equals(id, obj.id)
                && kind.Equals(obj.kind)
                && string.Equals(label, obj.label)
                && HashCompare.GenericEqualityERIntrinsic(ownerNodeId, obj.ownerNodeId)
                && HashCompare.GenericEqualityERIntrinsic(reference, obj.reference)
                && HashCompare.GenericEqualityERIntrinsic(metadata, obj.metadata);
        }

        public override bool Equals(object obj)
        {
            // A null argument or an object of another type returns false rather than throwing.
            var other = obj as WorkflowGraphNode;
            if (other != null)
            {
                return Equals(other);
            }
            return false;
        }
    }
}
