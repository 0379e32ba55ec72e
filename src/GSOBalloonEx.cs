using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Text;
using System.Text.RegularExpressions;

public enum EnumBkColorTypeEx{	//渐变背景的颜色分布
	STANDARD	,//标准(Standard)
	SILVER		,//银色(Win95Chrome)
	BUTTON		,//按钮(btnFace)
	EXOTIC		,//异国(blue-green)
	AQUA		,//海水(ice)
	CHROME		,//镀铬(hardware chrome)
	GOLD		,//金色(ultra gold)
	SUNNY		,//阳光(Sunny Day)
	JUNGLE		,//热带丛林(bright jungle)
	SKY			,//天空(late evening sky)
	FIRE		,//火(high caliber handgun)
};

public enum EnumBkEffectEx{	//纯色及对渐变背景的效果
	SOLID		= 0x0,		//不变
	OUTRANGE	= 0x10,		//颜色超出范围
	HGRADIENT	= 0x1,		//水平方向渐变
	VGRADIENT	= 0x2,		//垂直方向渐变
	HCGRADIENT	= 0x3,		//水平中心渐变
	VCGRADIENT	= 0x4,		//垂直中心渐变
	THREEHGRADIENT	= 0x5,	//水平 3 色调渐变
	THREEVGRADIENT	= 0x6,	//垂直 3 色调渐变
	NOISE		= 0x7,		//添加噪音
	DIAGSHADE	= 0x8,		//向右下边角方向浓缩
	HSHADE		= 0x9,		//水平方向两端浓缩
	VSHADE		= 0xA,		//垂直方向两端浓缩
	HBUMP		= 0xB,		//水平方向上下凸起
	VBUMP		= 0xC,		//垂直方向上下凸起
	SOFTBUMP	= 0xD,		//向右下角方向软凸起
	HARDBUMP	= 0xE,		//向右下角方向硬凸起
	METAL		= 0xF		//金属效果
};

public enum EnumDirectionEx		//气球尖向指
{
	BD_TOPEDGE_LEFT		= 0x0,	//上边外左
	BD_TOPEDGE_RIGHT	= 0x1,	//上边外右
	BD_TOPEDGE_CENTER	= 0x2,	//上边外中
	BD_BOTTOMEDGE_LEFT	= 0x10,	//下边外左
	BD_BOTTOMEDGE_RIGH	= 0x11,	//下边外右
	BD_BOTTOMEDGE_CENTER= 0x12,	//下边外中
	BD_LEFTEDGE_TOP		= 0x20,	//左边外上
	BD_LEFTEDGE_BOTTOM	= 0x21,	//左边外下
	BD_LEFTEDGE_VCENTER	= 0x22,	//左边外中
	BD_RIGHTEDGE_TOP	= 0x30,	//右边外上
	BD_RIGHTEDGE_BOTTOM	= 0x31,	//右边外下
	BD_RIGHTEDGE_VCENTER= 0x32,	//右边外中
};

public partial class GSOBalloonEx:IDisposable{

	internal unsafe GSBalloonEx* m_pBalloon;
	internal Int32  m_hWnd;

	/// <summary>
	/// Creates the native balloon for the owner window hWnd; it starts hidden.
	/// </summary>
	unsafe public GSOBalloonEx(Int32 hWnd){
		m_hWnd = hWnd;
		GSBalloonEx* pBalloon = (GSBalloonEx*)Module1.@new((uint)sizeof(GSBalloonEx));
		m_pBalloon = pBalloon!=null ? Module1.asw(pBalloon, hWnd) : null;
	}

	public byte Opaque	//气球不透明度
	{
		get { unsafe { if (m_pBalloon!=null) return Module1.ass(m_pBalloon); return 0; } }
		set { unsafe { if (m_pBalloon!=null) Module1.atb(m_pBalloon,value); } }
	}

	public bool CloseButtonVisible	//气球提示内关闭按钮是否显示
	{
		// A missing balloon reports the close button as hidden rather than throwing.
		get{ unsafe { return m_pBalloon!=null ? Module1.atd(m_pBalloon) : false; }}
		set{ unsafe { if (m_pBalloon!=null) Module1.atc(m_pBalloon,value);} }
	}

	/// <summary>
	/// Like every member here, this does nothing when m_pBalloon is null, so calls after disposal
	/// are silent.
	/// </summary>
	public void HideBalloon()	//隐藏气球提示
	{
		unsafe { if (m_pBalloon!=null) Module1.ate(m_pBalloon);}
	}

	public bool IsVisible()	//判断气球提示是否可见
	{
		// The native window handle is read from byte offset 32 of the native balloon object;
		// changing that layout breaks this check. Returns false when no balloon exists.
		unsafe { return m_pBalloon!=null ? Module1.IsWindowVisible(*(Int32*)((byte*)m_pBalloon+32)) != 0 : false; }
	}

	/// <summary>
	/// Applies the parameters strText carries and shows its real content at x,y of the owner window.
	/// </summary>
	public void ShowBalloon(Int32 x, Int32 y, String strText)
	{
		String strContent = ToDefaultString(GetRealContentAndSetParam(strText));
		unsafe { if (m_pBalloon!=null) fixed(char* pszContent = strContent) Module1.asy(m_pBalloon, x, y, pszContent); }
	}

	public void SetParam(String strText)
	{
		ReadParam(strText, true);
	}

	public String GetRealContent(String strText)
	{
		return ReadParam(strText, false);
	}

	public String GetRealContentAndSetParam(String strText)
	{
		return ReadParam(strText, true);
	}

	/// <summary>
	/// Reads the leading &lt;NAME&gt;value&lt;/NAME&gt; parameters of strText (NAME a size, SHOWMODE or
	/// CONTENTTYPE, without regard to case), applies them to this balloon's parameters when bSet is
	/// true, and returns the real content after them. A value that does not parse is passed over.
	/// </summary>
	private String ReadParam(String strText, bool bSet)
	{
		String strNames = String.Join("|", Enum.GetNames(typeof(EnumSizeIndexEx))) + "|SHOWMODE|CONTENTTYPE";
		Match match = Regex.Match(strText, @"^(?:\s*<(?<name>" + strNames + @")>(?<value>[^<]*)</\k<name>>)*", RegexOptions.IgnoreCase);
		unsafe {
			if (bSet && m_pBalloon!=null){
				GSOBalloonParam param = new GSOBalloonParam(&m_pBalloon->m_param, false);
				CaptureCollection colNames = match.Groups["name"].Captures, colValues = match.Groups["value"].Captures;
				for (int i = 0; i < colNames.Count; i++){
					String strName = colNames[i].Value, strValue = colValues[i].Value;
					EnumShowModeEx eShowMode; EnumContentTypeEx eContentType; Int32 nValue;
					if (String.Compare(strName, "SHOWMODE", true) == 0){
						if (Enum.TryParse(strValue, true, out eShowMode) && Enum.IsDefined(eShowMode)) param.ShowMode = eShowMode;
					}else if (String.Compare(strName, "CONTENTTYPE", true) == 0){
						if (Enum.TryParse(strValue, true, out eContentType) && Enum.IsDefined(eContentType)) param.ContentType = eContentType;
					}else if (Int32.TryParse(strValue, out nValue))
						param.SetSize(Enum.Parse<EnumSizeIndexEx>(strName, true), nValue);
				}
			}
		}
		return strText.Substring(match.Length);
	}

	public void SetCloseButtonColor(System.Drawing.Color color)
	{
		unsafe { if (m_pBalloon!=null) Module1.atk(m_pBalloon, ToColorref(color)); }
	}

	public void SetShadow(Int32 nOffsetX, Int32 nOffsetY, byte nDarkenPercent, 
		[MarshalAs(UnmanagedType.U1)]bool bGradient, Int32 nDepthX, Int32 nDepthY)
	{
		// The flag is passed to native code as 1 or 0, not as a managed bool.
		unsafe { if (m_pBalloon!=null) Module1.atn(m_pBalloon,nOffsetX,nOffsetY,nDarkenPercent,bGradient ? 1 :0,nDepthX,nDepthY); }
	}

	public void SetBorder(Color color,Int32 nWidth,Int32 nHeight)
	{
		unsafe { if (m_pBalloon!=null) Module1.atj(m_pBalloon,ToColorref(color),nWidth,nHeight);}
	}

	public unsafe void SetSize(EnumSizeIndexEx eSizeIndex, Int32 nValue)
	{
		unsafe { if (m_pBalloon!=null) Module1.atm(m_pBalloon,(int)eSizeIndex,nValue); }
	}

	public unsafe Int32 GetSize(EnumSizeIndexEx eSizeIndex)
	{
		return m_pBalloon!=null ? Module1.atl(m_pBalloon,(int)eSizeIndex):0;
	}

	public void SetColorBkType(EnumBkColorTypeEx eType)
	{
		unsafe { if (m_pBalloon!=null) Module1.ath(m_pBalloon,(int)eType); }
	}

	public void SetColorBk(Color clrBegin, Color clrMid, Color clrEnd)
	{
		unsafe { if (m_pBalloon!=null) Module1.atg(m_pBalloon, ToColorref(clrBegin), ToColorref(clrMid), ToColorref(clrEnd)); }
	}
	
	/// <summary>
	/// set effect for bkgroung color
	/// nGranularity: speed of transition,0-15
	/// </summary>
	public void SetEffectBk(EnumBkEffectEx eEffect, byte nGranularity)
	{
		// Effect values are passed unchanged, so the hex values of EnumBkEffectEx must match what
		// the native side expects.
		unsafe { if (m_pBalloon!=null) Module1.atf(m_pBalloon,(System.UInt32)eEffect,nGranularity); }
	}

	public void SetDirection(EnumDirectionEx eDirection)
	{
		// Direction values encode the edge in the high nibble and the position in the low one, for
		// example 0x21 is left edge, bottom.
		unsafe { if (m_pBalloon!=null) Module1.ati(m_pBalloon,(System.UInt32)eDirection); }
	}

	public void Refresh()
	{
		unsafe { if (m_pBalloon!=null) Module1.asz(m_pBalloon); }
	}

	/// <summary>
	/// Reorders Color's 0xAARRGGBB into a COLORREF 0x00BBGGRR and drops alpha. Pure red 0xFFFF0000
	/// becomes 0x000000FF.
	/// </summary>
	internal uint ToColorref(System.Drawing.Color color){
		int nArgb = color.ToArgb();
		int nRed = (nArgb >> 16) & 0xFF;
		int nBlue = (nArgb << 16) & 0xFF0000;
		int nGreen = nArgb & 0xFF00;
		return (uint)(nRed | nBlue | nGreen);
	}

	/// <summary>
	/// Reverses ToColorref: red is the low byte. 0x000000FF gives opaque red, since alpha is always
	/// 255 here.
	/// </summary>
	internal System.Drawing.Color ToColor(uint colorref){
		int col = (int)colorref;
		Color _Color = System.Drawing.Color.FromArgb(col & 0xFF, (col >> 8) & 0xFF, (col >> 16) & 0xFF);
		return _Color;
	}

	/// <summary>
	/// Round-trips the text through UTF-8 into the system ANSI code page. Characters that page
	/// cannot hold come back as fallback characters.
	/// </summary>
	internal String ToDefaultString(String str)
	{
		Encoding ecUtf8 = Encoding.UTF8;
		Encoding ecDefault = Encoding.Default;
		return ecDefault.GetString(Encoding.Convert(ecUtf8,ecDefault,ecUtf8.GetBytes(str)));
	}
	

	/// <summary>
	/// Releases the native balloon (its window hidden and gone, its strings freed) and its memory.
	/// m_pBalloon is null afterwards, so every member is silent and a second Dispose does nothing.
	/// </summary>
	private void ReleaseBalloon(){
		unsafe { if (m_pBalloon!=null){ Module1.asx(m_pBalloon); Module1.delete((void*)m_pBalloon); m_pBalloon = null; } }
	}

	private void _Finalize(){
		ReleaseBalloon();
	}

	[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool bDisposing)
	{
		if (bDisposing)
			this._Finalize();
		else
		{
			_Finalize();
		}
	}

	/// <summary>
	/// Suppressing finalization after explicit disposal keeps native cleanup from running a second
	/// time from a finalizer.
	/// </summary>
	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}
}
