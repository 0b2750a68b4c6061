// Stand-in for the FDO bulk copy engine (Autodesk.Fdo.Fdo.Utilities.BulkCopy): copies the features
// of mapped classes from a source connection (or one feature reader, whose class then stands for the
// source class) into a target connection.
// The mapping (schemas -> classes -> properties, each with a source and a target name) is saved as
//   <BulkCopy Options="n" TransactionSize="n"><Schema Source Target><Class Source Target>
//     <Property Source Target Geometry="true"/>...
// Execute adds the target classes and properties that are missing, reads the source and inserts
// each feature in transactions of TransactionSize features, raising ObjectAdded every n features (a
// Cancel status stops the copy, keeping what was inserted; a failure drops the running transaction).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using OSGeo.FDO.Commands;
using OSGeo.FDO.Commands.Feature;
using OSGeo.FDO.Commands.Schema;
using OSGeo.FDO.Commands.SpatialContext;
using OSGeo.FDO.Connections;
using OSGeo.FDO.Schema;

namespace Autodesk.Fdo.Fdo.Utilities.BulkCopy
{
    [Flags]
    public enum BulkCopyOptions
    {
        None = 0,
        /// <summary>A feature that cannot be inserted is logged and skipped.</summary>
        IgnoreInsertErrors = 1,
        /// <summary>A source property with no target property is left out instead of added to the target class.</summary>
        IgnoreUnmatchedData = 2,
        /// <summary>Source and target may be in different coordinate systems (the coordinates are copied as they are).</summary>
        IgnoreCoordinateSystem = 4,
    }

    public enum ProgressStatus
    {
        Continue,
        Cancel,
    }

    public interface IProgressArgs
    {
        int Count { get; }
        ProgressStatus Status { get; set; }
    }

    public delegate void ObjectAddedEventHandler(IProgressArgs args);

    public class MappingProperty
    {
        public string Source { get; set; }
        public string Target { get; set; }
        public bool IsGeometry { get; set; }
    }

    public class MappingClass
    {
        public string Source { get; set; }
        public string Target { get; set; }
        public List<MappingProperty> Properties { get; } = new List<MappingProperty>();
    }

    public class MappingSchema
    {
        public string Source { get; set; }
        public string Target { get; set; }
        public List<MappingClass> Classes { get; } = new List<MappingClass>();
    }

    public class BulkCopy
    {
        private sealed class ProgressArgs : IProgressArgs
        {
            public int Count { get; set; }
            public ProgressStatus Status { get; set; }
        }

        public int TransactionSize { get; set; }
        /// <summary>BulkCopyOptions as an int.</summary>
        public int Options { get; set; }
        public string LogFile { get; set; }
        public IConnection SourceConnection { get; set; }
        public IConnection TargetConnection { get; set; }
        /// <summary>When set, the features of the (one) mapped class are read from it, and its class taken, instead of the source connection.</summary>
        public IFeatureReader SourceFeatureReader { get; set; }
        public ISpatialContextReader SourceSpatialContexts { get; set; }
        public ISpatialContextReader TargetSpatialContexts { get; set; }
        public List<MappingSchema> MappingSchemas { get; } = new List<MappingSchema>();

        public event ObjectAddedEventHandler ObjectAdded;

        public int Execute()
        {
            return Execute(1);
        }

        /// <summary>Copies the mapped classes; returns the number of features copied (so far, when cancelled).</summary>
        public int Execute(int notifyEvery)
        {
            BulkCopyOptions options = (BulkCopyOptions)Options;
            string source = CoordinateSystem(SourceSpatialContexts);
            string target = CoordinateSystem(TargetSpatialContexts);
            if (source.Length > 0 && target.Length > 0 && source != target && (options & BulkCopyOptions.IgnoreCoordinateSystem) == 0)
                throw new OSGeo.FDO.Common.Exception("The source and the target are in different coordinate systems.");
            FeatureSchemaCollection sourceSchemas = SourceConnection != null && SourceFeatureReader == null ? Describe(SourceConnection) : null;
            ProgressArgs progress = new ProgressArgs();
            foreach (MappingSchema schema in MappingSchemas)
            {
                foreach (MappingClass mappedClass in schema.Classes)
                {
                    ClassDefinition sourceClass = SourceFeatureReader != null ? SourceFeatureReader.GetClassDefinition() : sourceSchemas == null ? null
                        : sourceSchemas.Where(s => s.Name == schema.Source).SelectMany(s => s.Classes).FirstOrDefault(c => c.Name == mappedClass.Source);
                    List<MappingProperty> properties = ApplyTargetClass(schema, mappedClass, sourceClass, options);
                    IFeatureReader reader = SourceFeatureReader;
                    if (reader == null)
                    {
                        ISelect select = (ISelect)SourceConnection.CreateCommand(CommandType.CommandType_Select);
                        select.FeatureClassName = schema.Source + ":" + mappedClass.Source;
                        reader = select.Execute();
                    }
                    ITransaction transaction = TargetConnection.BeginTransaction();
                    int inTransaction = 0;
                    try
                    {
                        while (reader.ReadNext())
                        {
                            if (!InsertFeature(reader, schema.Target + ":" + mappedClass.Target, properties, options))
                                continue;
                            progress.Count++;
                            if (++inTransaction == Math.Max(1, TransactionSize))
                            {
                                transaction.Commit();
                                transaction = TargetConnection.BeginTransaction();
                                inTransaction = 0;
                            }
                            if (ObjectAdded != null && progress.Count % Math.Max(1, notifyEvery) == 0)
                            {
                                ObjectAdded(progress);
                                if (progress.Status == ProgressStatus.Cancel)
                                    return progress.Count;
                            }
                        }
                    }
                    catch
                    {
                        transaction.Rollback();
                        transaction = null;
                        throw;
                    }
                    finally
                    {
                        if (transaction != null)
                            transaction.Commit();
                        reader.Close();
                    }
                }
            }
            return progress.Count;
        }

        private static string CoordinateSystem(ISpatialContextReader contexts)
        {
            return contexts != null && contexts.ReadNext() ? contexts.GetCoordinateSystemWkt() ?? "" : "";
        }

        private static FeatureSchemaCollection Describe(IConnection connection)
        {
            return ((IDescribeSchema)connection.CreateCommand(CommandType.CommandType_DescribeSchema)).Execute();
        }

        /// <summary>Adds the target class or its missing properties; returns the properties to copy.</summary>
        private List<MappingProperty> ApplyTargetClass(MappingSchema schema, MappingClass mappedClass, ClassDefinition sourceClass, BulkCopyOptions options)
        {
            ClassDefinition existing = Describe(TargetConnection).Where(s => s.Name == schema.Target).SelectMany(s => s.Classes).FirstOrDefault(c => c.Name == mappedClass.Target);
            List<MappingProperty> properties = mappedClass.Properties
                .Where(p => existing == null || p.IsGeometry || existing.Properties.Contains(p.Target) || (options & BulkCopyOptions.IgnoreUnmatchedData) == 0).ToList();
            bool geometry = properties.Any(p => p.IsGeometry);
            FeatureClass sourceFeatureClass = sourceClass as FeatureClass;
            int geometryTypes = sourceFeatureClass != null && sourceFeatureClass.GeometryProperty != null ? sourceFeatureClass.GeometryProperty.GeometryTypes : 7;
            ClassDefinition definition = geometry ? (ClassDefinition)new FeatureClass(mappedClass.Target, "") { GeometryProperty = new GeometricPropertyDefinition("Geometry", "") { GeometryTypes = geometryTypes } }
                : new Class(mappedClass.Target, "");
            foreach (MappingProperty property in properties.Where(p => !p.IsGeometry))
            {
                DataPropertyDefinition sourceProperty = sourceClass != null ? sourceClass.Properties.OfType<DataPropertyDefinition>().FirstOrDefault(p => p.Name == property.Source) : null;
                DataPropertyDefinition targetProperty = new DataPropertyDefinition(property.Target, "") { DataType = sourceProperty != null ? sourceProperty.DataType : DataType.DataType_String };
                definition.Properties.Add(targetProperty);
                if (sourceProperty != null && sourceClass.IdentityProperties.Contains(sourceProperty.Name))
                    definition.IdentityProperties.Add(targetProperty);
            }
            FeatureSchema target = new FeatureSchema(schema.Target, "");
            target.Classes.Add(definition);
            IApplySchema apply = (IApplySchema)TargetConnection.CreateCommand(CommandType.CommandType_ApplySchema);
            apply.FeatureSchema = target;
            apply.Execute();
            return properties;
        }

        /// <summary>False when the feature was not inserted and insert errors are ignored (the error is logged).</summary>
        private bool InsertFeature(IFeatureReader reader, string targetClass, List<MappingProperty> properties, BulkCopyOptions options)
        {
            IInsert insert = (IInsert)TargetConnection.CreateCommand(CommandType.CommandType_Insert);
            insert.FeatureClassName = targetClass;
            foreach (MappingProperty property in properties)
            {
                if (!reader.IsNull(property.Source))
                    insert.PropertyValues[property.IsGeometry ? "Geometry" : property.Target] = reader.GetString(property.Source);
            }
            try
            {
                insert.Execute();
                return true;
            }
            catch (OSGeo.FDO.Common.Exception e)
            {
                if ((options & BulkCopyOptions.IgnoreInsertErrors) == 0)
                    throw;
                if (!string.IsNullOrEmpty(LogFile))
                    File.AppendAllText(LogFile, e.Message + Environment.NewLine);
                return false;
            }
        }

        public void WriteXml(string file)
        {
            new XElement("BulkCopy", new XAttribute("Options", Options), new XAttribute("TransactionSize", TransactionSize),
                MappingSchemas.Select(s => new XElement("Schema", new XAttribute("Source", s.Source), new XAttribute("Target", s.Target),
                    s.Classes.Select(c => new XElement("Class", new XAttribute("Source", c.Source), new XAttribute("Target", c.Target),
                        c.Properties.Select(p => new XElement("Property", new XAttribute("Source", p.Source), new XAttribute("Target", p.Target),
                            p.IsGeometry ? new XAttribute("Geometry", true) : null))))))).Save(file);
        }

        /// <summary>Replaces the options, transaction size and mapping by the file's; throws when the file is not a mapping.</summary>
        public void ReadXml(string file)
        {
            XElement root = XDocument.Load(file).Root;
            if (root.Name != "BulkCopy")
                throw new InvalidDataException(file + " is not a bulk copy mapping.");
            Options = (int?)root.Attribute("Options") ?? 0;
            TransactionSize = (int?)root.Attribute("TransactionSize") ?? TransactionSize;
            MappingSchemas.Clear();
            foreach (XElement schemaElement in root.Elements("Schema"))
            {
                MappingSchema schema = new MappingSchema { Source = (string)schemaElement.Attribute("Source"), Target = (string)schemaElement.Attribute("Target") };
                foreach (XElement classElement in schemaElement.Elements("Class"))
                {
                    MappingClass mappedClass = new MappingClass { Source = (string)classElement.Attribute("Source"), Target = (string)classElement.Attribute("Target") };
                    mappedClass.Properties.AddRange(classElement.Elements("Property").Select(p => new MappingProperty
                    {
                        Source = (string)p.Attribute("Source"),
                        Target = (string)p.Attribute("Target"),
                        IsGeometry = (bool?)p.Attribute("Geometry") == true,
                    }));
                    schema.Classes.Add(mappedClass);
                }
                MappingSchemas.Add(schema);
            }
        }
    }
}
