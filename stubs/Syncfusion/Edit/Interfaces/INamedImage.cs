// Stand-in for Syncfusion Windows Forms: Syncfusion.Windows.Forms.Edit.Interfaces.INamedImage,
// the image shown beside an entry of a completion list. Its users only hold and pass it along,
// so it has no members here.
namespace Syncfusion.Windows.Forms.Edit.Interfaces
{
    public interface INamedImage
    {
    }
}
