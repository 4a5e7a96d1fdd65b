// Stand-in for DataDynamics ActiveReports: a control whose value a report run takes from a field.
namespace DataDynamics.ActiveReports.Interfaces
{
    /// <summary>
    /// A report control bound to a data field; the run hands it the field's value for each row.
    /// </summary>
    public interface IDataFieldControl
    {
        string DataField { get; set; }

        void SetFieldValue(object value);
    }
}
