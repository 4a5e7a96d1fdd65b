/*
 * Declares delegate types for progress-changed and update-completed event handlers.
 */
using System.ComponentModel;
using RallaVik.Common;

namespace RallaVik.Script
{
    public delegate void ProgressChangedEventHandler(object sender, ProgressChangedEventArgs e);
    public delegate void CompletedEventHandler(object sender, MetasenseUpdateCompletedEventArgs e);
}
