// Describes a small workflow graph with the library's types and prints what it made.
using System;
using System.Collections.Generic;
using System.Linq;
using ARCtrl.WorkflowGraph;
using Microsoft.FSharp.Core;

// Builds five workflow graph nodes and uses them as dictionary keys, then checks whether a node
// rebuilt with the same arguments finds the existing entry. It then makes four build issues, drops
// the repeat and prints the rest in sort order. The local Some wraps a string as an F# option for
// the library's optional arguments, and plain null is passed where an option is none.
static FSharpOption<string> Some(string value) => FSharpOption<string>.Some(value);

// This metadata object is attached only to the input port node below.
var metadata = new DynamicObj.DynamicObj();
metadata.SetProperty("format", "text/csv");

var nodes = new Dictionary<WorkflowGraphNode, string>();
foreach (var node in new[]
{
    WorkflowGraphNode.create("main", NodeKind.NewProcessingUnit(ProcessingUnitKind.Workflow), "main workflow", null, null, null),
    WorkflowGraphNode.create("main/count", NodeKind.Step, "count step", Some("main"), Some("count.cwl"), null),
    WorkflowGraphNode.create("count.cwl", NodeKind.NewProcessingUnit(ProcessingUnitKind.CommandLineTool), "count tool", null, null, null),
    WorkflowGraphNode.create("main/count/in", NodeKind.NewPort(PortDirection.Input), "reads", Some("main/count"), null, FSharpOption<DynamicObj.DynamicObj>.Some(metadata)),
    WorkflowGraphNode.create("main/count/out", NodeKind.NewPort(PortDirection.Output), "counts", Some("main/count"), null, null),
})
{
    // Add throws on an equal key, so the five nodes must all differ; each maps to its own label.
    nodes.Add(node, node.Label);
}

// Same arguments as the step node above; the tests expect nodes to be equal by value, in which
// case TryAdd returns false and nodes[again] yields "count step".
var again = WorkflowGraphNode.create("main/count", NodeKind.Step, "count step", Some("main"), Some("count.cwl"), null);
Console.WriteLine(nodes.TryAdd(again, "again")
    ? "The equal node was added again."
    : $"The equal node was not added again: it finds the entry \"{nodes[again]}\".");

Console.WriteLine($"Nodes ({nodes.Count}):");
foreach (var node in nodes.Keys)
{
    Console.WriteLine(node);
}

var issues = new[]
{
    GraphBuildIssue.create(GraphIssueKind.MissingCwlDescription, "no CWL description for count.cwl", Some("main"), Some("count.cwl")),
    GraphBuildIssue.create(GraphIssueKind.MissingReference, "step refers to a missing tool", Some("main/count"), Some("sort.cwl")),
    GraphBuildIssue.create(GraphIssueKind.CycleDetected, "workflow calls itself", null, null),
    GraphBuildIssue.create(GraphIssueKind.MissingReference, "step refers to a missing tool", Some("main/count"), Some("sort.cwl")),
};
// Distinct drops the second MissingReference issue, leaving three. Order compares kind tags first,
// which the tests fix as MissingReference 0, CycleDetected 3 and MissingCwlDescription 4, so the
// issues print in that order.
var sorted = issues.Distinct().Order().ToList();
Console.WriteLine($"Issues ({issues.Length} made, {sorted.Count} without repeats, sorted):");
foreach (var issue in sorted)
{
    Console.WriteLine(issue);
}
