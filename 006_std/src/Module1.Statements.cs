using System;
using System.Collections;
using System.Collections.Generic;

// Moved unchanged from Module1.Interop.cs (which stays out of the build): the RDF statement helpers.
internal partial class Module1
{
 /// <summary>
 /// An empty or null part becomes a null node in the pattern, which matches any value in that
 /// position. Every part that is not empty is parsed as a URI, so a literal object can't be
 /// searched for here.
 /// </summary>
 internal static ResourceManagement.RMStatus FindStatements(ref IEnumerator pEnum, Redland.Model model, string pmstrSubject, string pmstrPredicate, string pmstrObject) {
  pEnum = null;
  Redland.Node objectNode;
  Redland.Node predicateNode;
  Redland.Node subjectNode = null;
  predicateNode = null;
  objectNode = null;
  Redland.Statement pattern;
  Redland.Uri objectUri;
  Redland.Uri predicateUri;
  Redland.Uri subjectUri;
  if ((string.IsNullOrEmpty(pmstrSubject) == false)) {
   subjectUri = new Redland.Uri(pmstrSubject);
   subjectNode = new Redland.Node(subjectUri);
   if (subjectUri != null) {
    ((IDisposable)subjectUri).Dispose();
   }
  }
  if ((string.IsNullOrEmpty(pmstrPredicate) == false)) {
   predicateUri = new Redland.Uri(pmstrPredicate);
   predicateNode = new Redland.Node(predicateUri);
   if (predicateUri != null) {
    ((IDisposable)predicateUri).Dispose();
   }
  }
  if ((string.IsNullOrEmpty(pmstrObject) == false)) {
   objectUri = new Redland.Uri(pmstrObject);
   objectNode = new Redland.Node(objectUri);
   if (objectUri != null) {
    ((IDisposable)objectUri).Dispose();
   }
  }
  pattern = new Redland.Statement(subjectNode, predicateNode, objectNode);
  if (subjectNode != null) {
   ((IDisposable)subjectNode).Dispose();
  }
  if (predicateNode != null) {
   ((IDisposable)predicateNode).Dispose();
  }
  if (objectNode != null) {
   ((IDisposable)objectNode).Dispose();
  }
  // The pattern is disposed as soon as the search has been made; the caller owns the returned
  // enumerator and must dispose it as a Redland.Stream.
  Redland.Stream stream = model.FindStatements(pattern);
  ((IDisposable)pattern).Dispose();
  // A null stream is reported as InvalidArgument, and pEnum stays null.
  if (null == stream) {
   return ResourceManagement.RMStatus.InvalidArgument;
  }
  pEnum = stream.GetEnumerator();
  return ResourceManagement.RMStatus.Success;
 }
 internal static ResourceManagement.RMStatus RemoveStatements(Redland.Model model, string pmstrSubject, string pmstrPredicate, string pmstrObject) {
  int index;
  List<Redland.Statement> found;
  IEnumerator statements = null;
  IDisposable removed;
  IDisposable stream;
  // Null or empty subject, predicate and object arguments act as wildcards, so passing all three
  // empty matches every statement in the model.
  ResourceManagement.RMStatus status = FindStatements(ref statements, model, pmstrSubject, pmstrPredicate, pmstrObject);
  if (ResourceManagement.RMStatus.Success == status && null != statements) {
   found = new List<Redland.Statement>();
   if (statements.MoveNext()) {
    do {
     // Matches are gathered into a list first, so removal never changes the model while the search
     // stream is still open.
     found.Add((Redland.Statement)statements.Current);
    } while (statements.MoveNext());
   }
   stream = (Redland.Stream)statements;
   if (stream != null) {
    stream.Dispose();
   }
   index = 0;
   if (0 < found.Count) {
    do {
     model.Remove(found[index]);
     removed = found[index];
     if (removed != null) {
      removed.Dispose();
     }
     index++;
    } while (index < found.Count);
   }
   return ResourceManagement.RMStatus.Success;
  }
  return status;
 }
}
