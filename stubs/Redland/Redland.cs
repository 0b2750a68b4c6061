// Stand-in for the Redland RDF library (Redland): URIs, nodes, statements and a model, over a
// dotNetRDF graph. A null node in a statement used as a pattern matches any node.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using VDS.RDF;

namespace Redland
{
    public enum NodeType
    {
        Unknown,
        Resource,
        Literal,
        Blank,
    }

    public class Uri : IDisposable
    {
        public Uri(string uri)
        {
            Value = new System.Uri(uri);
        }

        internal Uri(System.Uri value)
        {
            Value = value;
        }

        internal System.Uri Value { get; }

        public override string ToString()
        {
            return Value.AbsoluteUri;
        }

        /// <summary>
        /// Dispose frees nothing in this stub, unlike Redland, whose Uri releases its native librdf
        /// URI handle when disposed.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class Node : IDisposable
    {
        private static readonly NodeFactory factory = new NodeFactory();

        public Node(Uri uri)
        {
            Value = factory.CreateUriNode(uri.Value);
        }

        /// <summary>A literal in a language (isWellFormedXml is kept by the real library only).</summary>
        public Node(string literal, string language, bool isWellFormedXml)
        {
            Value = string.IsNullOrEmpty(language) ? factory.CreateLiteralNode(literal) : factory.CreateLiteralNode(literal, language);
        }

        internal Node(INode value)
        {
            Value = value;
        }

        internal INode Value { get; }

        public NodeType Type
        {
            get { return Value is IUriNode ? NodeType.Resource : Value is ILiteralNode ? NodeType.Literal : Value is IBlankNode ? NodeType.Blank : NodeType.Unknown; }
        }

        /// <summary>The literal's text, or null for another node.</summary>
        public string Literal
        {
            get { return (Value as ILiteralNode)?.Value; }
        }

        /// <summary>The URI, or null for another node.</summary>
        public Uri Uri
        {
            get { return Value is IUriNode ? new Uri(((IUriNode)Value).Uri) : null; }
        }

        public override string ToString()
        {
            return Value.ToString();
        }

        /// <summary>
        /// As with Uri, nothing is released here, whereas a Redland Node frees its native node on
        /// Dispose.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class Statement : IDisposable
    {
        public Statement(Node subject, Node predicate, Node @object)
        {
            Subject = subject;
            Predicate = predicate;
            Object = @object;
        }

        public Node Subject { get; }
        public Node Predicate { get; }
        public Node Object { get; }

        public override string ToString()
        {
            return "{" + Subject + ", " + Predicate + ", " + Object + "}";
        }

        public void Dispose()
        {
        }
    }

    /// <summary>The statements a search found; its own enumerator.</summary>
    public class Stream : IEnumerator, IDisposable
    {
        private readonly List<Statement> statements;
        private int index = -1;

        internal Stream(IEnumerable<Statement> statements)
        {
            this.statements = statements.ToList();
        }

        public IEnumerator GetEnumerator()
        {
            return this;
        }

        public bool MoveNext()
        {
            return ++index < statements.Count;
        }

        public object Current
        {
            get { return statements[index]; }
        }

        public void Reset()
        {
            index = -1;
        }

        public void Dispose()
        {
        }
    }

    public class Model : IDisposable
    {
        private readonly Graph graph = new Graph();

        public void AddStatement(Statement statement)
        {
            graph.Assert(new Triple(statement.Subject.Value, statement.Predicate.Value, statement.Object.Value));
        }

        public void Remove(Statement statement)
        {
            graph.Retract(new Triple(statement.Subject.Value, statement.Predicate.Value, statement.Object.Value));
        }

        /// <summary>The statements matching the pattern (null parts match anything).</summary>
        public Stream FindStatements(Statement pattern)
        {
            return new Stream(graph.Triples
                .Where(t => (pattern.Subject == null || t.Subject.Equals(pattern.Subject.Value))
                    && (pattern.Predicate == null || t.Predicate.Equals(pattern.Predicate.Value))
                    && (pattern.Object == null || t.Object.Equals(pattern.Object.Value)))
                .Select(t => new Statement(new Node(t.Subject), new Node(t.Predicate), new Node(t.Object))).ToList());
        }

        /// <summary>
        /// Disposing the model leaves its dotNetRDF graph to the garbage collector, while a Redland
        /// Model frees its native model.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
