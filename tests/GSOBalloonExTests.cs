/*
 * Checks GSOBalloonEx against the stub through its native struct, m_pBalloon. The tests cover
 * appearance read-back, showing and hiding, and stripping text parameters with and without
 * applying them. They also check that a disposed balloon ignores setters and reads back defaults.
 */
using System;
using System.Drawing;
using Xunit;

public unsafe class GSOBalloonExTests{

	/// <summary>
	/// The balloon's own parameters, borrowed as SetParam reaches them.
	/// </summary>
	private static GSOBalloonParam OwnParam(GSOBalloonEx balloon){
		// The wrapper points into the balloon's native struct, so it is used only while the
		// balloon is not yet disposed.
		return new GSOBalloonParam(&balloon.m_pBalloon->m_param, false);
	}

	[Fact]
	public void LookReadsBack(){
		GSOBalloonEx balloon = new GSOBalloonEx(0x501);
		Assert.Equal(0x501, balloon.m_hWnd);
		balloon.Opaque = 200;
		balloon.CloseButtonVisible = true;
		balloon.SetSize(EnumSizeIndexEx.WINDOWED_OFFSET, 12);
		balloon.SetCloseButtonColor(Color.Red);
		Assert.Equal(200, balloon.Opaque);
		Assert.True(balloon.CloseButtonVisible);
		Assert.Equal(12, balloon.GetSize(EnumSizeIndexEx.WINDOWED_OFFSET));
		// Color.Red becomes a COLORREF laid out as 0x00BBGGRR, so red lands in the low byte.
		Assert.Equal(0x000000FFu, balloon.m_pBalloon->m_clrCloseButton);
		// Alpha 0x80 is dropped, and R 0x11, G 0x22, B 0x33 become 0x00332211.
		Assert.Equal(0x00332211u, balloon.ToColorref(Color.FromArgb(0x80, 0x11, 0x22, 0x33)));
		balloon.Dispose();
	}

	[Fact]
	public void ShownThenHidden(){
		GSOBalloonEx balloon = new GSOBalloonEx(0x502);
		Assert.False(balloon.IsVisible());
		balloon.ShowBalloon(10, 20, "<MARGIN_CX>3</MARGIN_CX>Hello");
		Assert.True(balloon.IsVisible());
		Assert.Equal("Hello", OwnParam(balloon).Content);
		balloon.HideBalloon();
		Assert.False(balloon.IsVisible());
		balloon.Dispose();
	}

	[Fact]
	public void TextParametersAreAppliedAndStripped(){
		GSOBalloonEx balloon = new GSOBalloonEx(0x503);
		String strText = " <content_cx>240</CONTENT_CX>\n<SHOWMODE> explorer </SHOWMODE><ANCHOR_WIDTH>wide</ANCHOR_WIDTH>"
			+ "<CONTENTTYPE>NONE</CONTENTTYPE><b>Bold</b><ROUNDED_CX>5</ROUNDED_CX>";
		// Tag names match regardless of case, and blanks between tags are skipped. Stripping stops
		// at the first non-parameter tag, <b>, so ROUNDED_CX after it stays in the content.
		Assert.Equal("<b>Bold</b><ROUNDED_CX>5</ROUNDED_CX>", balloon.GetRealContent(strText));
		Assert.Equal(0, balloon.GetSize(EnumSizeIndexEx.CONTENT_CX));

		balloon.SetSize(EnumSizeIndexEx.ANCHOR_WIDTH, 9);
		OwnParam(balloon).ContentType = EnumContentTypeEx.LINK;
		// Applying the tags sets CONTENT_CX to 240 and EXPLORER from the trimmed lowercase value.
		// Non-numeric "wide" leaves ANCHOR_WIDTH at 9, and ROUNDED_CX, which sits past the content
		// start, stays 0.
		Assert.Equal("<b>Bold</b><ROUNDED_CX>5</ROUNDED_CX>", balloon.GetRealContentAndSetParam(strText));
		Assert.Equal(240, balloon.GetSize(EnumSizeIndexEx.CONTENT_CX));
		Assert.Equal(EnumShowModeEx.EXPLORER, OwnParam(balloon).ShowMode);
		Assert.Equal(9, balloon.GetSize(EnumSizeIndexEx.ANCHOR_WIDTH));
		Assert.Equal(EnumContentTypeEx.LINK, OwnParam(balloon).ContentType);
		Assert.Equal(0, balloon.GetSize(EnumSizeIndexEx.ROUNDED_CX));

		// The second SHOWMODE value, 7, is expected to leave the mode at BALLOONEX.
		balloon.SetParam("<SHOWMODE>balloonex</SHOWMODE><SHOWMODE>7</SHOWMODE>Plain");
		Assert.Equal(EnumShowModeEx.BALLOONEX, OwnParam(balloon).ShowMode);
		Assert.Equal("Plain text", balloon.GetRealContent("Plain text"));
		balloon.Dispose();
	}

	[Fact]
	public void DisposeReleasesTheBalloon(){
		GSOBalloonEx balloon = new GSOBalloonEx(0x504);
		balloon.Opaque = 50;
		balloon.ShowBalloon(0, 0, "Bye");
		// The handle is saved first because Dispose sets m_pBalloon to null.
		Int32 hWndBalloon = balloon.m_pBalloon->m_hWnd;
		balloon.Dispose();
		Assert.Equal(0, Module1.IsWindowVisible(hWndBalloon));
		Assert.True(balloon.m_pBalloon == null);
		Assert.False(balloon.IsVisible());
		balloon.Opaque = 60;
		balloon.SetSize(EnumSizeIndexEx.MARGIN_CY, 4);
		balloon.ShowBalloon(0, 0, "<MARGIN_CY>5</MARGIN_CY>Again");
		Assert.Equal(0, balloon.Opaque);
		Assert.Equal(0, balloon.GetSize(EnumSizeIndexEx.MARGIN_CY));
		Assert.False(balloon.CloseButtonVisible);
		Assert.False(balloon.IsVisible());
		balloon.Dispose();
	}
}
