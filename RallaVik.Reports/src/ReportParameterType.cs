using System;

namespace RallaVik.Reports
{
  /// <summary>
  /// The kinds of value a report parameter can hold.
  /// </summary>
  public enum ReportParameterType
  {
    Boolean = 'B',
    Number = 'N',
    String = 'S',
    Date = 'D',
    Time = 'T',
    List = 'L',
  }
}
