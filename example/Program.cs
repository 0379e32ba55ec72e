/*
 * Sets up one balloon's look for an owner window and shows it with a text whose leading tags carry
 * parameters. It prints what it reads back, then hides and disposes the balloon and prints what a
 * disposed balloon reports. A separate GSOBalloonParam is then filled in, printed and disposed on
 * its own.
 */
using System;
using System.Drawing;

/// <summary>
/// Shows a balloon over an owner window with a text that carries parameters, reads it back, hides
/// and disposes it.
/// </summary>
public static class Program{

	public static void Main(){
		Int32 hWndOwner = 0x10010;	//the owner window's handle, as a caller has it
		GSOBalloonEx balloon = new GSOBalloonEx(hWndOwner);
		balloon.Opaque = 230;
		balloon.CloseButtonVisible = true;
		balloon.SetCloseButtonColor(Color.Red);
		balloon.SetShadow(4, 4, 40, true, 2, 2);
		balloon.SetBorder(Color.Gray, 1, 1);
		balloon.SetColorBkType(EnumBkColorTypeEx.AQUA);
		balloon.SetColorBk(Color.White, Color.LightBlue, Color.SteelBlue);
		balloon.SetEffectBk(EnumBkEffectEx.VGRADIENT, 5);
		balloon.SetDirection(EnumDirectionEx.BD_TOPEDGE_LEFT);

		String strText = "<CONTENT_CX>240</CONTENT_CX> <ROUNDED_CX>8</ROUNDED_CX><SHOWMODE>BALLOONEX</SHOWMODE><b>Saved</b> to disk.";
		balloon.ShowBalloon(120, 80, strText);
		balloon.Refresh();
		Console.WriteLine("visible after ShowBalloon: " + balloon.IsVisible());
		Console.WriteLine("CONTENT_CX: " + balloon.GetSize(EnumSizeIndexEx.CONTENT_CX) + ", ROUNDED_CX: " + balloon.GetSize(EnumSizeIndexEx.ROUNDED_CX));
		Console.WriteLine("Opaque: " + balloon.Opaque + ", CloseButtonVisible: " + balloon.CloseButtonVisible);
		// Going by the tests, GetRealContent drops the leading parameter tags and the blank
		// between them without applying them, leaving "<b>Saved</b> to disk.".
		Console.WriteLine("real content: " + balloon.GetRealContent(strText));

		balloon.HideBalloon();
		Console.WriteLine("visible after HideBalloon: " + balloon.IsVisible());

		balloon.Dispose();
		// This second Dispose runs on a balloon that is already disposed;
		// DisposeReleasesTheBalloon does the same.
		balloon.Dispose();
		// The tests expect a disposed balloon to read back as hidden, with zero sizes and opacity
		// and no close button.
		Console.WriteLine("after Dispose: visible " + balloon.IsVisible() + ", CONTENT_CX " + balloon.GetSize(EnumSizeIndexEx.CONTENT_CX)
			+ ", Opaque " + balloon.Opaque + ", CloseButtonVisible " + balloon.CloseButtonVisible);

		GSOBalloonParam param = new GSOBalloonParam();
		param.ShowMode = EnumShowModeEx.EXPLORER;
		param.ContentType = EnumContentTypeEx.LINK;
		param.SetSize(EnumSizeIndexEx.ANCHOR_WIDTH, 16);
		Console.WriteLine("param: ShowMode " + param.ShowMode + ", ContentType " + param.ContentType
			+ ", ANCHOR_WIDTH " + param.GetSize(EnumSizeIndexEx.ANCHOR_WIDTH) + ", Content \"" + param.Content + "\"");
		param.Dispose();
	}
}
