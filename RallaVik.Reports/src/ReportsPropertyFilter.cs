using System.ComponentModel;
using RallaVik.Common;

namespace RallaVik.Reports
{
  /// <summary>
  /// A <see cref="PropertyFilter"/> for hiding unnecessary properties of the
  /// <see cref="DataDynamics.ActiveReports"/> assembly.
  /// </summary>
  public class ReportsPropertyFilter : PropertyFilter
  {
    public ReportsPropertyFilter( object component ) : base( component )
    {
    }

    protected override bool IsPropertyIncluded( PropertyDescriptor property )
    {
      // These properties are hidden from the property grid.
      return property.Name != "Modifiers"
        && property.Name != "ExpressionErrorMessage"
        && property.Name != "ScriptLanguage"
        && property.Name != "DataSource"
        && property.Name != "DataMember";
    }
  }
}
