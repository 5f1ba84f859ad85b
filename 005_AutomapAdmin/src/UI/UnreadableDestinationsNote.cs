using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using AutomapAdmin.Resources;

namespace AutomapAdmin.UI
{
  /// <summary>
  /// Paint-only display control that shows a dark red note which indicates when one or more deserialized
  /// project destinations could not be reinflated.  This may occur if a new version of the app is
  /// released that requires support for different destination settings that are not available in the
  /// version being executed or if the project was just corrupted somehow.
  /// </summary>
  public class UnreadableDestinationsNote : Control
  {
    private int mErrorCount = 0;

    /// <summary>
    /// The same flags are used to measure and to draw, so the fitted height matches the drawn
    /// wrapping. NoPrefix shows '&amp;' in messages literally.
    /// </summary>
    private const TextFormatFlags TextFlags =
      TextFormatFlags.NoPrefix | TextFormatFlags.TextBoxControl | TextFormatFlags.WordBreak;

    /// <summary>
    /// Constructs a new instance.
    /// </summary>
    public UnreadableDestinationsNote()
    {
      // SupportsTransparentBackColor must be set before BackColor becomes Transparent, which the
      // control otherwise rejects. All drawing happens in OnPaint, double-buffered.
      SetStyle(ControlStyles.UserPaint |
               ControlStyles.ResizeRedraw |
               ControlStyles.SupportsTransparentBackColor |
               ControlStyles.AllPaintingInWmPaint |
               ControlStyles.OptimizedDoubleBuffer,
               true);
      SetStyle(ControlStyles.Selectable, false);
      BackColor = Color.Transparent;
      ForeColor = Color.DarkRed;
      TabStop = false;
      Visible = false;  // Not shown unless project has problem destinations
    }

    /// <summary>
    /// Gets whether this control has a failure message to show. This is true when the project
    /// reports a destination issue such as a target type that's not supported by this version
    /// of Automap.
    /// </summary>
    public bool HasErrors
    {
      get { return mErrorCount > 0; }
    }

    /// <summary>
    /// Reports that one or more destinations in a project could not be reinflated
    /// when loaded, eg: that they're for a target type that this version of the application
    /// doesn't know about.  This control will become visible so that it can show the error
    /// message.
    /// </summary>
    /// <param name="errors">
    /// A list of one or more human-readable error messages
    /// </param>
    public void SetErrors(List<string> errors)
    {
      // errors must not be null. An empty list clears the text, hides the control and collapses it
      // to zero height.
      mErrorCount = errors.Count;
			// Two errors give three lines: the heading, then each message on its own line.
			Text = HasErrors ? Strings.DestinationListIncomplete + Environment.NewLine + string.Join(Environment.NewLine, errors.ToArray()) : string.Empty;
      Visible = HasErrors;

      FitHeight();
      Invalidate();
    }

    /// <summary>
    /// Computes how tall this control needs to be to show all of the multi-lined
    /// text word-wrapped in the available width.
    /// </summary>
    private void FitHeight()
    {
      // The measuring width is at least 1 so an unlaid-out control still measures, and the height
      // bound is unlimited.
      int height = HasErrors ? TextRenderer.MeasureText(Text, Font,
                                                        new System.Drawing.Size(Math.Max(Width, 1), Int32.MaxValue),
                                                        TextFlags).Height : 0;
      // Setting Height raises OnResize, which calls back here. The recomputed height then matches,
      // so the recursion stops.
      if (Height != height)
      {
        Height = height;
      }
    }

    /// <summary>
    /// See base class documentation for parameter descriptions.
    /// </summary>
    protected override void OnResize(EventArgs e)
    {
      base.OnResize(e);
      FitHeight();
    }

    /// <summary>
    /// See base class documentation for parameter descriptions.
    /// </summary>
    protected override void OnFontChanged(EventArgs e)
    {
      base.OnFontChanged(e);
      FitHeight();
    }

    /// <summary>
    /// See base class documentation for parameter descriptions.
    /// </summary>
    protected override void OnEnabledChanged(EventArgs e)
    {
      base.OnEnabledChanged(e);
      // The text color depends on Enabled, so a change needs a repaint.
      Invalidate();
    }

    /// <summary>
    /// See base class documentation for parameter descriptions.
    /// </summary>
    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);

      // Draw a multi-lined ForeColor or GrayText word-wrapped string of text fitting
      // the client rectangle of the control
      TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle,
                            Enabled ? ForeColor : SystemColors.GrayText,
                            TextFlags);
    }
  }
}
