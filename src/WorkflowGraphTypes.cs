/*
 * Defines two closed sets of named cases: one classifies problems found while a workflow graph is
 * assembled, the other classifies the relation an edge expresses. Each case is one shared instance
 * built from an integer tag. Every query on a value (its Is* flags, equality, hashing and
 * ordering) reads only that tag. Because equality compares tags, not references, an instance made
 * elsewhere in the assembly with the internal constructor equals the shared case with the same
 * tag. Text for ToString and for the debugger comes from the F# printf formatter.
 */
namespace ARCtrl.WorkflowGraph;

using System;
using System.Collections.Generic;
using ARCtrl;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

/// <summary>
/// Detailed categorization for issues found during graph assembly.
/// </summary>
[Serializable]
[RequireQualifiedAccess]
[CompilationMapping(SourceConstructFlags.SumType)]
[System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
public sealed class GraphIssueKind : IEquatable<GraphIssueKind>, System.Collections.IStructuralEquatable, IComparable<GraphIssueKind>, IComparable, System.Collections.IStructuralComparable
{
    /// <summary>
    /// The only state of a value; it is fixed at construction, selects the case and is the sole
    /// input to equality, hashing and ordering.
    /// </summary>
    internal readonly int _tag;

    /// <summary>
    /// The tag of each case, named as the case; the F# printer reads case names from here.
    /// </summary>
    public static class Tags
    {
        /// <summary>
        /// Tags run from 0 to 5 without gaps and also serve as sort order and hash code, so
        /// renumbering or reordering them changes how issue kinds sort and hash; for example,
        /// MissingReference (0) sorts before CycleDetected (3).
        /// </summary>
        public const int MissingReference = 0;
        public const int InvalidReference = 1;
        public const int ResolutionFailed = 2;
        public const int CycleDetected = 3;
        public const int MissingCwlDescription = 4;
        public const int UnexpectedRuntimeType = 5;
    }

    /// <summary>
    /// Stores the tag without checking it. The public cases all come from the static fields below,
    /// each built once when the class is initialized.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode]
    internal GraphIssueKind(int tag)
    {
        this._tag = tag;
    }

    /// <summary>
    /// A referenced step, CommandLineTool or Workflow is unavailable in the current assembly context.
    /// </summary>
    public static GraphIssueKind MissingReference => _unique_MissingReference;
    /// <summary>
    /// The cached singleton behind each case property, so every read of a case returns the same
    /// reference, though no equality check relies on that.
    /// </summary>
    internal static readonly GraphIssueKind _unique_MissingReference = new GraphIssueKind(Tags.MissingReference);
    /// <summary>
    /// A reference exists but does not resolve where it is required.
    /// </summary>
    public static GraphIssueKind InvalidReference => _unique_InvalidReference;
    internal static readonly GraphIssueKind _unique_InvalidReference = new GraphIssueKind(Tags.InvalidReference);
    /// <summary>
    /// A reference exists but could not be resolved from the available assay/study/workflow metadata.
    /// </summary>
    public static GraphIssueKind ResolutionFailed => _unique_ResolutionFailed;
    internal static readonly GraphIssueKind _unique_ResolutionFailed = new GraphIssueKind(Tags.ResolutionFailed);
    /// <summary>
    /// A nested workflow reference recursively reaches the containing workflow.
    /// </summary>
    public static GraphIssueKind CycleDetected => _unique_CycleDetected;
    internal static readonly GraphIssueKind _unique_CycleDetected = new GraphIssueKind(Tags.CycleDetected);
    /// <summary>
    /// A referenced process is known, but no CWL definition is represented in the processed context.
    /// </summary>
    public static GraphIssueKind MissingCwlDescription => _unique_MissingCwlDescription;
    internal static readonly GraphIssueKind _unique_MissingCwlDescription = new GraphIssueKind(Tags.MissingCwlDescription);
    /// <summary>
    /// A referenced workflow resolves to a CommandLineTool instead of a Workflow.
    /// </summary>
    public static GraphIssueKind UnexpectedRuntimeType => _unique_UnexpectedRuntimeType;
    internal static readonly GraphIssueKind _unique_UnexpectedRuntimeType = new GraphIssueKind(Tags.UnexpectedRuntimeType);

    /// <summary>
    /// Exposes the raw tag, which matches the constants in Tags, for switch-style dispatch on the
    /// case.
    /// </summary>
    public int Tag
    {
        [System.Diagnostics.DebuggerNonUserCode]
        get { return _tag; }
    }

    /// <summary>
    /// Each Is* flag is a single tag comparison, so for an instance whose tag comes from Tags
    /// exactly one flag is true.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public bool IsMissingReference
    {
        [System.Diagnostics.DebuggerNonUserCode]
        get { return _tag == Tags.MissingReference; }
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public bool IsInvalidReference
    {
        [System.Diagnostics.DebuggerNonUserCode]
        get { return _tag == Tags.InvalidReference; }
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public bool IsResolutionFailed
    {
        [System.Diagnostics.DebuggerNonUserCode]
        get { return _tag == Tags.ResolutionFailed; }
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public bool IsCycleDetected
    {
        [System.Diagnostics.DebuggerNonUserCode]
        get { return _tag == Tags.CycleDetected; }
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public bool IsMissingCwlDescription
    {
        [System.Diagnostics.DebuggerNonUserCode]
        get { return _tag == Tags.MissingCwlDescription; }
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public bool IsUnexpectedRuntimeType
    {
        [System.Diagnostics.DebuggerNonUserCode]
        get { return _tag == Tags.UnexpectedRuntimeType; }
    }

    /// <summary>
    /// Feeds the DebuggerDisplay attribute on the class, using a different format string from
    /// ToString but the same F# printf path.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName, System.Diagnostics.DebuggerNonUserCode]
    internal object __DebugDisplay()
    {
        return Microsoft.FSharp.Core.ExtraTopLevelOperators.PrintFormatToString(new Microsoft.FSharp.Core.PrintfFormat<Microsoft.FSharp.Core.FSharpFunc<GraphIssueKind, string>, Unit, string, string, string>("%+0.8A")).Invoke(this);
    }
    public override string ToString()
    {
        return Microsoft.FSharp.Core.ExtraTopLevelOperators.PrintFormatToString(new Microsoft.FSharp.Core.PrintfFormat<Microsoft.FSharp.Core.FSharpFunc<GraphIssueKind, string>, Unit, string, string, GraphIssueKind>("%+A")).Invoke(this);
    }

    /// <summary>
    /// Orders by tag: equal tags give 0, and otherwise the lower tag sorts first. For example,
    /// CycleDetected (3) compared with InvalidReference (1) gives 1. A null argument gives 1, so
    /// null sorts below every case.
    /// </summary>
    public int CompareTo(GraphIssueKind? obj)
    {
        if (this != null)
        {
            if (obj != null)
            {
                return this._tag == obj._tag ? 0 : this._tag < obj._tag ? -1 : 1;
            }
            else
            {
                return 1;
            }
        }
        else
        {
            if (obj != null)
            {
                return -1;
            }
            else
            {
                return 0;
            }
        }
    }

    /// <summary>
    /// Casts, then delegates to the typed overload. A null object casts to null and gives 1, while
    /// an object of another type makes the cast throw InvalidCastException.
    /// </summary>
    public int CompareTo(object obj)
    {
        return this.CompareTo((GraphIssueKind)obj);
    }

    /// <summary>
    /// Structural comparison entry point; after the cast it applies the same tag ordering and null
    /// handling as the typed overload.
    /// </summary>
    public int CompareTo(object obj, System.Collections.IComparer comp)
    {
        GraphIssueKind other = (GraphIssueKind)obj;
        if (this != null)
        {
            if (other != null)
            {
                return this._tag == other._tag ? 0 : this._tag < other._tag ? -1 : 1;
            }
            else
            {
                return 1;
            }
        }
        else
        {
            if (other != null)
            {
                return -1;
            }
            else
            {
                return 0;
            }
        }
    }

    /// <summary>
    /// The hash is the tag itself, so the six cases hash to 0 through 5 and equal values always
    /// share a hash.
    /// </summary>
    public int GetHashCode(System.Collections.IEqualityComparer comp)
    {
        if (this != null)
        {
            return this._tag;
        }
        return 0;
    }

    /// <summary>
    /// Routes through the structural overload with F#'s generic equality comparer, which gives the
    /// same tag-valued hash.
    /// </summary>
    public sealed override int GetHashCode()
    {
        return GetHashCode(Microsoft.FSharp.Core.LanguagePrimitives.GenericEqualityComparer);
    }

    /// <summary>
    /// Two values are equal only when obj is a GraphIssueKind with the same tag; any other object,
    /// including null, gives false.
    /// </summary>
    public bool Equals(object obj, System.Collections.IEqualityComparer comp)
    {
        if (this != null)
        {
            var y = obj as GraphIssueKind;
            if (y != null)
            {
                return this._tag == y._tag;
            }
            else
            {
                return false;
            }
        }
        return !(obj != null);
    }

    /// <summary>
    /// Typed equality by tag; a null argument gives false.
    /// </summary>
    public bool Equals(GraphIssueKind? obj)
    {
        if (this != null)
        {
            if (obj != null)
            {
                return this._tag == obj._tag;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return !(obj != null);
        }
    }

    /// <summary>
    /// Filters out objects that are not GraphIssueKind before the typed check. For example,
    /// EdgeKind.Contains never equals MissingReference even though both have tag 0.
    /// </summary>
    public sealed override bool Equals(object obj)
    {
        var y = obj as GraphIssueKind;
        if (y != null)
        {
            return this.Equals(y);
        }
        else
        {
            return false;
        }
    }
}

/// <summary>
/// Semantic relation type for Contains/Calls/DataFlow/BindsWorkflow* edges.
/// </summary>
[Serializable]
[RequireQualifiedAccess]
[CompilationMapping(SourceConstructFlags.SumType)]
[System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
public sealed class EdgeKind : IEquatable<EdgeKind>, System.Collections.IStructuralEquatable, IComparable<EdgeKind>, IComparable, System.Collections.IStructuralComparable
{
    /// <summary>
    /// As in GraphIssueKind, the tag is the only state and drives every Is* flag, comparison, hash
    /// and equality check.
    /// </summary>
    internal readonly int _tag;

    /// <summary>
    /// The tag of each case, named as the case; the F# printer reads case names from here.
    /// </summary>
    public static class Tags
    {
        /// <summary>
        /// Tags 0 to 4 fix the sort order of edge kinds as Contains, Calls, BindsWorkflowInput,
        /// DataFlow, BindsWorkflowOutput, so BindsWorkflowInput (2) sorts before DataFlow (3).
        /// Renumbering them changes ordering and hashes.
        /// </summary>
        public const int Contains = 0;
        public const int Calls = 1;
        public const int BindsWorkflowInput = 2;
        public const int DataFlow = 3;
        public const int BindsWorkflowOutput = 4;
    }

    /// <summary>
    /// Accepts any tag unchecked; the public cases are the five cached instances below, each
    /// created once at class initialization.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode]
    internal EdgeKind(int tag)
    {
        this._tag = tag;
    }

    /// <summary>
    /// Each case property returns its one cached instance; the backing field follows it, and after
    /// that the matching Is* flag.
    /// </summary>
    public static EdgeKind Contains => _unique_Contains;
    internal static readonly EdgeKind _unique_Contains = new EdgeKind(Tags.Contains);

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public bool IsContains
    {
        [System.Diagnostics.DebuggerNonUserCode]
        get { return _tag == Tags.Contains; }
    }

    public static EdgeKind Calls => _unique_Calls;
    internal static readonly EdgeKind _unique_Calls = new EdgeKind(Tags.Calls);

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public bool IsCalls
    {
        [System.Diagnostics.DebuggerNonUserCode]
        get { return _tag == Tags.Calls; }
    }

    public static EdgeKind BindsWorkflowInput => _unique_BindsWorkflowInput;
    internal static readonly EdgeKind _unique_BindsWorkflowInput = new EdgeKind(Tags.BindsWorkflowInput);

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public bool IsBindsWorkflowInput
    {
        [System.Diagnostics.DebuggerNonUserCode]
        get { return _tag == Tags.BindsWorkflowInput; }
    }

    public static EdgeKind DataFlow => _unique_DataFlow;
    internal static readonly EdgeKind _unique_DataFlow = new EdgeKind(Tags.DataFlow);

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public bool IsDataFlow
    {
        [System.Diagnostics.DebuggerNonUserCode]
        get { return _tag == Tags.DataFlow; }
    }

    public static EdgeKind BindsWorkflowOutput => _unique_BindsWorkflowOutput;
    internal static readonly EdgeKind _unique_BindsWorkflowOutput = new EdgeKind(Tags.BindsWorkflowOutput);

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public bool IsBindsWorkflowOutput
    {
        [System.Diagnostics.DebuggerNonUserCode]
        get { return _tag == Tags.BindsWorkflowOutput; }
    }

    /// <summary>
    /// Raw tag, matching the constants in Tags; exactly one Is* flag agrees with it for any tag
    /// from 0 to 4.
    /// </summary>
    public int Tag
    {
        [System.Diagnostics.DebuggerNonUserCode]
        get { return _tag; }
    }

    /// <summary>
    /// Backs the DebuggerDisplay attribute on the class, formatting through F# printf with a
    /// different format string from ToString.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName, System.Diagnostics.DebuggerNonUserCode]
    internal object __DebugDisplay()
    {
        return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<EdgeKind, string>, Unit, string, string, string>("%+0.8A")).Invoke(this);
    }
    public override string ToString()
    {
        return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<EdgeKind, string>, Unit, string, string, EdgeKind>("%+A")).Invoke(this);
    }

    /// <summary>
    /// Orders by tag, lower first. For example, Calls (1) compared with BindsWorkflowOutput (4)
    /// gives -1. A null argument gives 1, so null sorts below every case.
    /// </summary>
    public int CompareTo(EdgeKind? obj)
    {
        if (this != null)
        {
            if (obj != null)
            {
                return _tag == obj._tag ? 0 : _tag < obj._tag ? -1 : 1;
            }
            else
            {
                return 1;
            }
        }
        else
        {
            if (obj != null)
            {
                return -1;
            }
            else
            {
                return 0;
            }
        }
    }

    /// <summary>
    /// Casts and delegates; null becomes a null EdgeKind and gives 1, while an object of another
    /// type makes the cast throw InvalidCastException.
    /// </summary>
    public int CompareTo(object obj)
    {
        return CompareTo((EdgeKind)obj);
    }

    /// <summary>
    /// Structural comparison entry point with the same tag ordering and null handling as the typed
    /// overload.
    /// </summary>
    public int CompareTo(object obj, System.Collections.IComparer comp)
    {
        EdgeKind other = (EdgeKind)obj;
        if (this != null)
        {
            if (other != null)
            {
                return _tag == other._tag ? 0 : _tag < other._tag ? -1 : 1;
            }
            else
            {
                return 1;
            }
        }
        else
        {
            if (other != null)
            {
                return -1;
            }
            else
            {
                return 0;
            }
        }
    }

    /// <summary>
    /// The hash equals the tag, so Contains hashes to 0 and BindsWorkflowOutput to 4.
    /// GraphIssueKind uses the same scheme, so values of both types with equal tags share a hash
    /// yet still compare unequal.
    /// </summary>
    public int GetHashCode(System.Collections.IEqualityComparer comp)
    {
        if (this != null)
        {
            return _tag;
        }
        return 0;
    }

    /// <summary>
    /// Delegates to the structural overload with F#'s generic equality comparer, so both hash paths
    /// agree.
    /// </summary>
    public sealed override int GetHashCode()
    {
        return GetHashCode(Microsoft.FSharp.Core.LanguagePrimitives.GenericEqualityComparer);
    }

    /// <summary>
    /// True only when obj is an EdgeKind with the same tag; null or any other type gives false.
    /// </summary>
    public bool Equals(object obj, System.Collections.IEqualityComparer comp)
    {
        if (this != null)
        {
            var y = obj as EdgeKind;
            if (y != null)
            {
                return _tag == y._tag;
            }
            else
            {
                return false;
            }
        }
        return !(obj != null);
    }

    /// <summary>
    /// Typed equality by tag; a null argument gives false.
    /// </summary>
    public bool Equals(EdgeKind? obj)
    {
        if (this != null)
        {
            if (obj != null)
            {
                return _tag == obj._tag;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return !(obj != null);
        }
    }

    /// <summary>
    /// Rejects objects that are not EdgeKind before the typed check, so a GraphIssueKind that
    /// shares a tag never counts as equal.
    /// </summary>
    public sealed override bool Equals(object obj)
    {
        var y = obj as EdgeKind;
        if (y != null)
        {
            return Equals(y);
        }
        else
        {
            return false;
        }
    }
}
