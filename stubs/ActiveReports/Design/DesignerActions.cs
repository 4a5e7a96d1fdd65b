// Stand-in for DataDynamics ActiveReports: the designer's actions (edit, insert sections, align,
// size, space, font, text alignment, order, border, settings).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

namespace DataDynamics.ActiveReports.Design
{
    public partial class Designer
    {
        private List<XElement> clipboard;

        /// <summary>
        /// Whether the action can run on the current selection, e.g. aligning needs two controls.
        /// </summary>
        public bool QueryActionEnabled(DesignerAction action)
        {
            int controls = SelectedControls().Count;
            switch (action)
            {
                case DesignerAction.EditUndo:
                    return undo.Count > 0;
                case DesignerAction.EditRedo:
                    return redo.Count > 0;
                case DesignerAction.EditPaste:
                    return clipboard != null;
                case DesignerAction.ReorderGroups:
                    return report.Sections.Count(s => s.Type == SectionType.GroupHeader) > 1;
                case DesignerAction.InsertReportHF:
                    return report.Sections.Find(SectionType.ReportHeader) == null;
                case DesignerAction.InsertPageHF:
                    return report.Sections.Find(SectionType.PageHeader) == null;
                case DesignerAction.FormatAlignLeft:
                case DesignerAction.FormatAlignCenter:
                case DesignerAction.FormatAlignRight:
                case DesignerAction.FormatAlignTop:
                case DesignerAction.FormatAlignMiddle:
                case DesignerAction.FormatAlignBottom:
                case DesignerAction.FormatSizeSameWidth:
                case DesignerAction.FormatSizeSameHeight:
                case DesignerAction.FormatSizeBoth:
                case DesignerAction.FormatSpaceIncreaseHorizontal:
                case DesignerAction.FormatSpaceDecreaseHorizontal:
                case DesignerAction.FormatSpaceRemoveHorizontal:
                case DesignerAction.FormatSpaceIncreaseVertical:
                case DesignerAction.FormatSpaceDecreaseVertical:
                case DesignerAction.FormatSpaceRemoveVertical:
                    return controls > 1;
                case DesignerAction.FormatSpaceEquallyHorizontal:
                case DesignerAction.FormatSpaceEquallyVertical:
                    return controls > 2;
                case DesignerAction.FormatFontBold:
                case DesignerAction.FormatFontItalic:
                case DesignerAction.FormatFontUnderline:
                case DesignerAction.FormatTextAlignLeft:
                case DesignerAction.FormatTextAlignCenter:
                case DesignerAction.FormatTextAlignRight:
                case DesignerAction.FormatTextAlignJustify:
                    return SelectedControls().OfType<TextControl>().Any();
                case DesignerAction.FormatRTFBullets:
                case DesignerAction.FormatRTFIndent:
                case DesignerAction.FormatRTFOutdent:
                    return SelectedControls().OfType<RichTextBox>().Any();
                case DesignerAction.EditCut:
                case DesignerAction.EditCopy:
                case DesignerAction.EditDelete:
                case DesignerAction.FormatAlignToGrid:
                case DesignerAction.FormatOrderBringToFront:
                case DesignerAction.FormatOrderSendToBack:
                case DesignerAction.FormatBorder:
                    return controls > 0;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Whether the action's state is on for the first selected control, e.g. bold text.
        /// </summary>
        public bool QueryActionChecked(DesignerAction action)
        {
            TextControl text = SelectedControls().OfType<TextControl>().FirstOrDefault();
            RichTextBox rich = SelectedControls().OfType<RichTextBox>().FirstOrDefault();
            ARControl control = SelectedControls().FirstOrDefault();
            switch (action)
            {
                case DesignerAction.ViewGrid:
                    return DrawGrid;
                case DesignerAction.FormatFontBold:
                    return text != null && text.Font.Bold;
                case DesignerAction.FormatFontItalic:
                    return text != null && text.Font.Italic;
                case DesignerAction.FormatFontUnderline:
                    return text != null && text.Font.Underline;
                case DesignerAction.FormatTextAlignLeft:
                    return text != null && text.Alignment == TextAlignment.Left;
                case DesignerAction.FormatTextAlignCenter:
                    return text != null && text.Alignment == TextAlignment.Center;
                case DesignerAction.FormatTextAlignRight:
                    return text != null && text.Alignment == TextAlignment.Right;
                case DesignerAction.FormatTextAlignJustify:
                    return text != null && text.Alignment == TextAlignment.Justify;
                case DesignerAction.FormatRTFBullets:
                    return rich != null && rich.Bullets;
                case DesignerAction.FormatBorder:
                    return control != null && control.Border;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Runs the action on the selection; an action that is not enabled does nothing. Changes
        /// can be undone.
        /// </summary>
        public void ExecuteAction(DesignerAction action)
        {
            if (!QueryActionEnabled(action))
            {
                return;
            }
            List<ARControl> controls = SelectedControls();
            ARControl first = controls.FirstOrDefault();
            bool check = !QueryActionChecked(action);
            string before = Snapshot();
            LayoutChangeType change = LayoutChangeType.ControlChange;
            switch (action)
            {
                case DesignerAction.RefreshLayout:
                    Relayout();
                    return;
                case DesignerAction.ViewGrid:
                    DrawGrid = check;
                    surface.Invalidate();
                    OnStatusChanged();
                    return;
                case DesignerAction.EditUndo:
                    redo.Push(before);
                    Restore(undo.Pop());
                    return;
                case DesignerAction.EditRedo:
                    undo.Push(before);
                    Restore(redo.Pop());
                    return;
                case DesignerAction.EditCopy:
                    clipboard = controls.Select(ReportLayout.ToXml).ToList();
                    OnStatusChanged();
                    return;
                case DesignerAction.PageSetup:
                case DesignerAction.ReportSettings:
                    object settings = action == DesignerAction.PageSetup ? (object)report.PageSettings : report;
                    if (!SettingsForm.Edit(action == DesignerAction.PageSetup ? "Page Setup" : "Report Settings", settings))
                    {
                        Restore(before);
                        return;
                    }
                    change = LayoutChangeType.SectionChange;
                    break;
                case DesignerAction.ReorderGroups:
                    if (!SettingsForm.ReorderGroups(report.Sections))
                    {
                        return;
                    }
                    change = LayoutChangeType.SectionChange;
                    break;
                case DesignerAction.EditCut:
                case DesignerAction.EditDelete:
                    if (action == DesignerAction.EditCut)
                    {
                        clipboard = controls.Select(ReportLayout.ToXml).ToList();
                    }
                    foreach (ARControl control in controls)
                    {
                        control.Parent.Controls.Remove(control);
                    }
                    selection.Items.Clear();
                    OnSelectionChanged();
                    change = LayoutChangeType.ControlDelete;
                    break;
                case DesignerAction.EditPaste:
                    Section target = first != null ? first.Parent : selection.Items.OfType<Section>().FirstOrDefault()
                        ?? report.Sections.Find(SectionType.Detail) ?? report.Sections.FirstOrDefault();
                    if (target == null)
                    {
                        return;
                    }
                    selection.Items.Clear();
                    foreach (XElement copy in clipboard)
                    {
                        ARControl pasted = ReportLayout.FromXml(copy);
                        pasted.Name = UniqueName(pasted.GetType().Name);
                        target.Controls.Add(pasted);
                        selection.Items.Add(pasted);
                    }
                    OnSelectionChanged();
                    change = LayoutChangeType.New;
                    break;
                case DesignerAction.InsertReportHF:
                    report.Sections.Insert(0, new Section(SectionType.ReportHeader, "ReportHeader"));
                    report.Sections.Add(new Section(SectionType.ReportFooter, "ReportFooter"));
                    change = LayoutChangeType.SectionChange;
                    break;
                case DesignerAction.InsertPageHF:
                    report.Sections.Insert(report.Sections.TakeWhile(s => s.Type == SectionType.ReportHeader).Count(), new Section(SectionType.PageHeader, "PageHeader"));
                    report.Sections.Insert(report.Sections.Count - report.Sections.Reverse().TakeWhile(s => s.Type == SectionType.ReportFooter).Count(), new Section(SectionType.PageFooter, "PageFooter"));
                    change = LayoutChangeType.SectionChange;
                    break;
                case DesignerAction.InsertGroupHF:
                    // A new group is the innermost: its header and footer go right around the detail.
                    Section detail = report.Sections.Find(SectionType.Detail);
                    string name = UniqueName("GroupHeader");
                    report.Sections.Insert(report.Sections.IndexOf(detail), new Section(SectionType.GroupHeader, name));
                    report.Sections.Insert(report.Sections.IndexOf(detail) + 1, new Section(SectionType.GroupFooter, name.Replace("Header", "Footer")));
                    change = LayoutChangeType.SectionChange;
                    break;
                case DesignerAction.FormatAlignLeft:
                    controls.ForEach(c => c.Left = first.Left);
                    break;
                case DesignerAction.FormatAlignCenter:
                    controls.ForEach(c => c.Left = first.Left + (first.Width - c.Width) / 2);
                    break;
                case DesignerAction.FormatAlignRight:
                    controls.ForEach(c => c.Left = first.Left + first.Width - c.Width);
                    break;
                case DesignerAction.FormatAlignTop:
                    controls.ForEach(c => c.Top = first.Top);
                    break;
                case DesignerAction.FormatAlignMiddle:
                    controls.ForEach(c => c.Top = first.Top + (first.Height - c.Height) / 2);
                    break;
                case DesignerAction.FormatAlignBottom:
                    controls.ForEach(c => c.Top = first.Top + first.Height - c.Height);
                    break;
                case DesignerAction.FormatAlignToGrid:
                    controls.ForEach(c => { c.Left = (float)Math.Round(c.Left / GridSize) * GridSize; c.Top = (float)Math.Round(c.Top / GridSize) * GridSize; });
                    break;
                case DesignerAction.FormatSizeSameWidth:
                    controls.ForEach(c => c.Width = first.Width);
                    break;
                case DesignerAction.FormatSizeSameHeight:
                    controls.ForEach(c => c.Height = first.Height);
                    break;
                case DesignerAction.FormatSizeBoth:
                    controls.ForEach(c => { c.Width = first.Width; c.Height = first.Height; });
                    break;
                case DesignerAction.FormatSpaceEquallyHorizontal:
                case DesignerAction.FormatSpaceIncreaseHorizontal:
                case DesignerAction.FormatSpaceDecreaseHorizontal:
                case DesignerAction.FormatSpaceRemoveHorizontal:
                    Space(controls, action.ToString().Replace("Horizontal", string.Empty), c => c.Left, c => c.Width, (c, v) => c.Left = v);
                    break;
                case DesignerAction.FormatSpaceEquallyVertical:
                case DesignerAction.FormatSpaceIncreaseVertical:
                case DesignerAction.FormatSpaceDecreaseVertical:
                case DesignerAction.FormatSpaceRemoveVertical:
                    Space(controls, action.ToString().Replace("Vertical", string.Empty), c => c.Top, c => c.Height, (c, v) => c.Top = v);
                    break;
                case DesignerAction.FormatFontBold:
                    SetFontStyle(controls, FontStyle.Bold, check);
                    break;
                case DesignerAction.FormatFontItalic:
                    SetFontStyle(controls, FontStyle.Italic, check);
                    break;
                case DesignerAction.FormatFontUnderline:
                    SetFontStyle(controls, FontStyle.Underline, check);
                    break;
                case DesignerAction.FormatTextAlignLeft:
                case DesignerAction.FormatTextAlignCenter:
                case DesignerAction.FormatTextAlignRight:
                case DesignerAction.FormatTextAlignJustify:
                    TextAlignment alignment = (TextAlignment)Enum.Parse(typeof(TextAlignment), action.ToString().Substring("FormatTextAlign".Length));
                    controls.OfType<TextControl>().ToList().ForEach(c => c.Alignment = alignment);
                    break;
                case DesignerAction.FormatRTFBullets:
                    controls.OfType<RichTextBox>().ToList().ForEach(c => c.Bullets = check);
                    break;
                case DesignerAction.FormatRTFIndent:
                case DesignerAction.FormatRTFOutdent:
                    float step = action == DesignerAction.FormatRTFIndent ? 0.25f : -0.25f;
                    controls.OfType<RichTextBox>().ToList().ForEach(c => c.Indent = Math.Max(0, c.Indent + step));
                    break;
                case DesignerAction.FormatOrderBringToFront:
                case DesignerAction.FormatOrderSendToBack:
                    foreach (ARControl control in controls)
                    {
                        Section section = control.Parent;
                        section.Controls.Remove(control);
                        section.Controls.Insert(action == DesignerAction.FormatOrderBringToFront ? section.Controls.Count : 0, control);
                    }
                    break;
                case DesignerAction.FormatBorder:
                    controls.ForEach(c => c.Border = check);
                    break;
            }
            Record(before);
            Changed(change);
        }

        private List<ARControl> SelectedControls()
        {
            return selection.Items.OfType<ARControl>().ToList();
        }

        private static void SetFontStyle(List<ARControl> controls, FontStyle style, bool on)
        {
            foreach (TextControl text in controls.OfType<TextControl>())
            {
                text.Font = new Font(text.Font, on ? text.Font.Style | style : text.Font.Style & ~style);
            }
        }

        /// <summary>
        /// Spaces the controls along one axis, in their order on it: Equally keeps the outer two
        /// and evens the gaps, Increase and Decrease change each gap by a grid step, Remove closes
        /// the gaps.
        /// </summary>
        private static void Space(List<ARControl> controls, string how, Func<ARControl, float> start, Func<ARControl, float> size, Action<ARControl, float> move)
        {
            List<ARControl> ordered = controls.OrderBy(start).ToList();
            float gap = 0;
            if (how.EndsWith("Equally"))
            {
                ARControl last = ordered[ordered.Count - 1];
                gap = (start(last) - start(ordered[0]) - ordered.Take(ordered.Count - 1).Sum(size)) / (ordered.Count - 1);
            }
            for (int i = 1; i < ordered.Count; i++)
            {
                ARControl previous = ordered[i - 1];
                if (how.EndsWith("Equally") || how.EndsWith("Remove"))
                {
                    move(ordered[i], start(previous) + size(previous) + gap);
                }
                else
                {
                    move(ordered[i], Math.Max(0, start(ordered[i]) + (how.EndsWith("Increase") ? GridSize : -GridSize) * i));
                }
            }
        }
    }
}
