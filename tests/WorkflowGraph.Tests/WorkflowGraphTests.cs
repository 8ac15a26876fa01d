/*
 * Checks how the workflow graph types compare and print. The union cases must sort, hash and test
 * equal by their declared tag. Build issues must sort by kind, message, scope and reference, and
 * drop repeats. Nodes must work as dictionary keys by value, metadata included. All of them must
 * reject null and foreign types, and issues and nodes must print as F# records. Some and None
 * build the F# options the factory methods take.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ARCtrl.WorkflowGraph;
using Microsoft.FSharp.Core;
using Xunit;

public class WorkflowGraphTests
{
    private static FSharpOption<string> Some(string value) => FSharpOption<string>.Some(value);

    private static readonly FSharpOption<string> None = FSharpOption<string>.None;

    /// <summary>
    /// Sorts the cases from reversed back into declared order, and checks that each case's tag is
    /// its position, that only its own Is... is true, and that equality and hash go by tag.
    /// </summary>
    private static void AssertCases<T>(T[] declared, Func<T, int> tag, params Func<T, bool>[] isCase)
    {
        // Reversing first means a Sort that left the list untouched would fail the check below.
        var list = declared.Reverse().ToList();
        list.Sort();
        // After sorting, the tags must read 0, 1, 2 and so on, so compare order equals declaration
        // order.
        Assert.Equal(Enumerable.Range(0, declared.Length), list.Select(tag));
        for (int i = 0; i < declared.Length; i++)
        {
            Assert.Equal(i, tag(declared[i]));
            // The hash code is the tag itself; for example, the third declared case must hash to
            // 2.
            Assert.Equal(i, declared[i].GetHashCode());
            for (int j = 0; j < declared.Length; j++)
            {
                // isCase must be passed in the same order as declared, since index j pairs the
                // j-th predicate with the j-th case.
                Assert.Equal(i == j, isCase[j](declared[i]));
                Assert.Equal(i == j, declared[i].Equals(declared[j]));
            }
        }
    }

    [Fact]
    public void GraphIssueKindCasesSortAndCompareByTag()
    {
        // Six kinds, so the expected tags run from 0 to 5.
        AssertCases(
            new[] { GraphIssueKind.MissingReference, GraphIssueKind.InvalidReference, GraphIssueKind.ResolutionFailed, GraphIssueKind.CycleDetected, GraphIssueKind.MissingCwlDescription, GraphIssueKind.UnexpectedRuntimeType },
            k => k.Tag,
            k => k.IsMissingReference, k => k.IsInvalidReference, k => k.IsResolutionFailed, k => k.IsCycleDetected, k => k.IsMissingCwlDescription, k => k.IsUnexpectedRuntimeType);
    }

    [Fact]
    public void EdgeKindCasesSortAndCompareByTag()
    {
        AssertCases(
            new[] { EdgeKind.Contains, EdgeKind.Calls, EdgeKind.BindsWorkflowInput, EdgeKind.DataFlow, EdgeKind.BindsWorkflowOutput },
            k => k.Tag,
            k => k.IsContains, k => k.IsCalls, k => k.IsBindsWorkflowInput, k => k.IsDataFlow, k => k.IsBindsWorkflowOutput);
    }

    [Fact]
    public void PortDirectionCasesSortAndCompareByTag()
    {
        AssertCases(new[] { PortDirection.Input, PortDirection.Output }, d => d.Tag, d => d.IsInput, d => d.IsOutput);
    }

    [Fact]
    public void ProcessingUnitKindCasesSortAndCompareByTag()
    {
        AssertCases(
            new[] { ProcessingUnitKind.Workflow, ProcessingUnitKind.CommandLineTool, ProcessingUnitKind.ExpressionTool, ProcessingUnitKind.Operation, ProcessingUnitKind.ExternalReference, ProcessingUnitKind.UnresolvedReference },
            k => k.Tag,
            k => k.IsWorkflow, k => k.IsCommandLineTool, k => k.IsExpressionTool, k => k.IsOperation, k => k.IsExternalReference, k => k.IsUnresolvedReference);
    }

    [Fact]
    public void GraphBuildIssuesSortByKindMessageScopeReferenceAndDedupe()
    {
        // Listed in expected order: a null message sorts before "B", which sorts before "a" under
        // ordinal order (uppercase first). A None scope sorts before Some. CycleDetected (tag 3)
        // comes after every MissingReference (tag 0) even though its message "A" is lower, because
        // kind is compared first.
        var sorted = new[]
        {
            GraphBuildIssue.create(GraphIssueKind.MissingReference, null, None, None),
            GraphBuildIssue.create(GraphIssueKind.MissingReference, "B", None, None),
            GraphBuildIssue.create(GraphIssueKind.MissingReference, "a", None, None),
            GraphBuildIssue.create(GraphIssueKind.MissingReference, "a", Some("s"), None),
            GraphBuildIssue.create(GraphIssueKind.MissingReference, "a", Some("s"), Some("r")),
            GraphBuildIssue.create(GraphIssueKind.CycleDetected, "A", None, None),
        };
        var list = sorted.Reverse().ToList();
        list.Sort();
        // Maps each sorted issue back to its index in the expected array; this relies on IndexOf
        // using Equals and on the six issues all differing.
        Assert.Equal(Enumerable.Range(0, sorted.Length), list.Select(issue => Array.IndexOf(sorted, issue)));

        // new string builds a separate string instance, so the asserts below pass only if equality
        // and hash go by content and not by reference.
        var twin = GraphBuildIssue.create(GraphIssueKind.MissingReference, new string('a', 1), Some("s"), Some("r"));
        Assert.True(twin.Equals(sorted[4]));
        Assert.Equal(sorted[4].GetHashCode(), twin.GetHashCode());
        // Seven issues are added, but the twin merges with sorted[4], leaving six.
        Assert.Equal(sorted.Length, new HashSet<GraphBuildIssue>(sorted.Append(twin)).Count);
    }

    [Fact]
    public void WorkflowGraphNodesAreDictionaryKeysByValue()
    {
        // Each call makes a fresh metadata object, so two equal nodes never share one, and lookups
        // succeed only if metadata is compared by content.
        WorkflowGraphNode Node(PortDirection direction, int version)
        {
            var metadata = new DynamicObj.DynamicObj();
            metadata.SetProperty("version", version);
            return WorkflowGraphNode.create("in", NodeKind.NewPort(direction), "input", Some("step"), None, FSharpOption<DynamicObj.DynamicObj>.Some(metadata));
        }

        var nodes = new Dictionary<WorkflowGraphNode, string> { [Node(PortDirection.Input, 1)] = "first" };
        Assert.Equal("first", nodes[Node(PortDirection.Input, 1)]);
        // These nodes differ only in port direction.
        Assert.False(Node(PortDirection.Output, 1).Equals(Node(PortDirection.Input, 1)));
        Assert.False(nodes.ContainsKey(Node(PortDirection.Output, 1)));
        // Differs from the stored key only in the metadata version.
        Assert.False(nodes.ContainsKey(Node(PortDirection.Input, 2)));
    }

    [Fact]
    public void CompareToAndEqualsRejectNullAndOtherTypes()
    {
        var issue = GraphBuildIssue.create(GraphIssueKind.CycleDetected, "m", None, None);
        IComparable[] comparables = { GraphIssueKind.CycleDetected, EdgeKind.Calls, PortDirection.Output, ProcessingUnitKind.Operation, issue };
        foreach (var value in comparables)
        {
            // Null sorts below any value, so both compare forms return 1.
            Assert.Equal(1, value.CompareTo(null));
            Assert.Equal(1, ((IStructuralComparable)value).CompareTo(null, Comparer<object>.Default));
            // A string argument throws instead of returning an order.
            Assert.Throws<InvalidCastException>(() => value.CompareTo("other"));
            Assert.Throws<InvalidCastException>(() => ((IStructuralComparable)value).CompareTo("other", Comparer<object>.Default));
        }
        var node = WorkflowGraphNode.create("n", NodeKind.Step, "step", None, None, null);
        // The node and NodeKind.Step are checked for Equals only, alongside the comparables.
        foreach (var value in comparables.Append<object>(node).Append(NodeKind.Step))
        {
            Assert.False(value.Equals("other"));
        }
    }

    [Fact]
    public void GraphBuildIssuePrintsAsRecord()
    {
        var issue = GraphBuildIssue.create(GraphIssueKind.MissingReference, "m", Some("s"), None);
        // Line endings are normalized so the expected text holds whichever newline the printer
        // emits; options print as Some "s" and None.
        Assert.Equal("{ Kind = MissingReference\n  Message = \"m\"\n  Scope = Some \"s\"\n  Reference = None }", issue.ToString().Replace("\r\n", "\n"));
    }

    [Fact]
    public void WorkflowGraphNodePrintsAsRecord()
    {
        var node = WorkflowGraphNode.create("out", NodeKind.NewPort(PortDirection.Output), "result", Some("step"), None, null);
        // A port kind prints with its direction, and the null metadata prints as None.
        Assert.Equal("{ Id = \"out\"\n  Kind = Port Output\n  Label = \"result\"\n  OwnerNodeId = Some \"step\"\n  Reference = None\n  Metadata = None }", node.ToString().Replace("\r\n", "\n"));
    }
}
