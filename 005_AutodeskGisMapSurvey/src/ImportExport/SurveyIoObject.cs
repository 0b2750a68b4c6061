using System;
using Autodesk.Gis.Map.Survey.Resources;

namespace Autodesk.Gis.Map.Survey.ImportExport
{
    /// <summary>
    /// The kinds of survey records the import/export wrappers handle.
    /// </summary>
    public enum SurveyObjectType
    {
        FieldNote,
        GPSReceiverDetails,
        GPSAntennaDetails,
        InstrumentDetails,
    }

    /// <summary>
    /// Base of the typed import/export wrappers of survey records; a read-only wrapper refuses
    /// every write.
    /// </summary>
    public abstract class SurveyIoObject
    {
        private readonly bool readOnly;

        protected SurveyIoObject(SurveyObjectType objectType)
            : this(objectType, false)
        {
        }

        protected SurveyIoObject(SurveyObjectType objectType, bool readOnly)
        {
            this.readOnly = readOnly;
        }

        protected abstract object SurveyObject { get; }

        protected abstract void Save();

        public abstract bool IsNull(string propertyName);

        public abstract void SetNull(string propertyName);

        protected void CheckReadOnly()
        {
            if (readOnly)
            {
                throw new InvalidOperationException(LocalizedStrings.GetString("dlReadOnlyObject"));
            }
        }
    }
}
