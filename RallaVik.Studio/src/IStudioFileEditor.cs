/*
 * Contract for a studio editor that exposes the file it is currently editing.
 */
using System.Windows.Forms;

using Syncfusion.Windows.Forms.Tools;

using RallaVik.Common;
using RallaVik.Data;

namespace RallaVik.Studio {
    public interface IStudioFileEditor {
        IFile EditedFile { get; }
    }
}
