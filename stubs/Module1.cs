// Stand-in for the native balloon library (a Win32 renderer of balloon windows), which cannot be had
// here. It keeps each object's state in the native memory that the wrappers read and draws nothing.
using System;
using System.Collections.Concurrent;
using System.Runtime.InteropServices;
using System.Threading;

namespace ATL{
	/// <summary>
	/// A string of the native side: 4 bytes, the id of its characters in Module1's table (0 is empty).
	/// </summary>
	internal struct gz{
		internal Int32 m_nId;
	}
}

/// <summary>
/// A balloon's parameters: 60 bytes, laid out at the offsets GSOBalloonParam reads.
/// </summary>
internal unsafe struct GSBalloonParam{
	internal fixed Int32 m_nSizes[11];	//EnumSizeIndexEx 0..0xA, bytes 0..43
	internal Int32 m_nShowMode;			//byte 44
	internal Int32 m_nContentType;		//byte 48
	internal ATL.gz m_strTextType;		//byte 52
	internal ATL.gz m_strContent;		//byte 56
}

/// <summary>
/// A balloon window. The eight 4-byte fields before m_hWnd put it at byte 32, where IsVisible reads it.
/// </summary>
internal struct GSBalloonEx{
	internal Int32 m_hWndOwner;
	internal Int32 m_nX;
	internal Int32 m_nY;
	internal UInt32 m_clrCloseButton;
	internal UInt32 m_clrBorder;
	internal Int32 m_nBorderWidth;
	internal Int32 m_nBorderHeight;
	internal Int32 m_nColorBkType;
	internal Int32 m_hWnd;				//byte 32
	internal GSBalloonParam m_param;
	internal UInt32 m_clrBegin, m_clrMid, m_clrEnd;
	internal UInt32 m_uEffect, m_uGranularity;
	internal UInt32 m_uDirection;
	internal Int32 m_nShadowX, m_nShadowY, m_nDarkenPercent, m_nGradient, m_nDepthX, m_nDepthY;
	internal Int32 m_nOpaque;
	internal Int32 m_bCloseButton;
}

internal static unsafe class Module1{

	private static readonly ConcurrentDictionary<Int32, IntPtr> s_mapStrings = new ConcurrentDictionary<Int32, IntPtr>();
	private static readonly ConcurrentDictionary<Int32, bool> s_mapShown = new ConcurrentDictionary<Int32, bool>();
	private static Int32 s_nLastString;
	private static Int32 s_nLastWindow;

	internal static void* @new(uint uSize)	{ return NativeMemory.AllocZeroed(uSize); }
	internal static void delete(void* p)	{ NativeMemory.Free(p); }

	//字符串
	private static void SetString(ATL.gz* pStr, String str){
		FreeString(pStr);
		if(!String.IsNullOrEmpty(str)){
			pStr->m_nId = Interlocked.Increment(ref s_nLastString);
			s_mapStrings[pStr->m_nId] = Marshal.StringToHGlobalUni(str);
		}
	}
	private static void FreeString(ATL.gz* pStr){
		IntPtr pChars;
		if(s_mapStrings.TryRemove(pStr->m_nId, out pChars)) Marshal.FreeHGlobal(pChars);
		pStr->m_nId = 0;
	}
	internal static char* atr(ATL.gz* pStr){
		IntPtr pChars;
		return s_mapStrings.TryGetValue(pStr->m_nId, out pChars) ? (char*)pChars : null;
	}

	//参数
	internal static GSBalloonParam* asp(GSBalloonParam* p)	{ *p = default(GSBalloonParam); return p; }
	internal static void asu(GSBalloonParam* p)	{ FreeString(&p->m_strTextType); FreeString(&p->m_strContent); }
	internal static void asv(GSBalloonParam* pDest, GSBalloonParam* pSrc){
		String strTextType = new String(atr(&pSrc->m_strTextType)), strContent = new String(atr(&pSrc->m_strContent));
		asu(pDest);
		*pDest = *pSrc;
		pDest->m_strTextType.m_nId = pDest->m_strContent.m_nId = 0;
		SetString(&pDest->m_strTextType, strTextType);
		SetString(&pDest->m_strContent, strContent);
	}
	internal static void asq(GSBalloonParam* p, Int32 nIndex, Int32 nValue)	{ p->m_nSizes[nIndex] = nValue; }
	internal static Int32 asr(GSBalloonParam* p, Int32 nIndex)	{ return p->m_nSizes[nIndex]; }

	//气球: 创建, 释放, 显示
	internal static GSBalloonEx* asw(GSBalloonEx* p, Int32 hWndOwner){
		*p = default(GSBalloonEx);
		asp(&p->m_param);
		p->m_hWndOwner = hWndOwner;
		p->m_hWnd = Interlocked.Increment(ref s_nLastWindow);
		return p;
	}
	internal static void asx(GSBalloonEx* p)	{ ate(p); asu(&p->m_param); p->m_hWnd = 0; }
	internal static void asy(GSBalloonEx* p, Int32 x, Int32 y, char* pszContent){
		p->m_nX = x;
		p->m_nY = y;
		SetString(&p->m_param.m_strContent, new String(pszContent));
		s_mapShown[p->m_hWnd] = true;
	}
	internal static void ate(GSBalloonEx* p)	{ s_mapShown.TryRemove(p->m_hWnd, out _); }
	internal static void asz(GSBalloonEx* p)	{ }	//重画: 本替身不绘制
	/// <summary>
	/// Unlike Win32's IsWindowVisible, which checks the WS_VISIBLE style of the window and its
	/// parents, this stub only looks the handle up in s_mapShown. A handle therefore counts as
	/// visible from asy until ate or asx, and the owner window plays no part.
	/// </summary>
	internal static Int32 IsWindowVisible(Int32 hWnd)	{ return s_mapShown.ContainsKey(hWnd) ? 1 : 0; }

	//外观
	internal static byte ass(GSBalloonEx* p)	{ return (byte)p->m_nOpaque; }
	internal static void atb(GSBalloonEx* p, byte nOpaque)	{ p->m_nOpaque = nOpaque; }
	internal static bool atd(GSBalloonEx* p)	{ return p->m_bCloseButton != 0; }
	internal static void atc(GSBalloonEx* p, bool bVisible)	{ p->m_bCloseButton = bVisible ? 1 : 0; }
	internal static void atk(GSBalloonEx* p, UInt32 clr)	{ p->m_clrCloseButton = clr; }
	internal static void atn(GSBalloonEx* p, Int32 nOffsetX, Int32 nOffsetY, byte nDarkenPercent, Int32 nGradient, Int32 nDepthX, Int32 nDepthY){
		p->m_nShadowX = nOffsetX; p->m_nShadowY = nOffsetY; p->m_nDarkenPercent = nDarkenPercent;
		p->m_nGradient = nGradient; p->m_nDepthX = nDepthX; p->m_nDepthY = nDepthY;
	}
	internal static void atj(GSBalloonEx* p, UInt32 clr, Int32 nWidth, Int32 nHeight)	{ p->m_clrBorder = clr; p->m_nBorderWidth = nWidth; p->m_nBorderHeight = nHeight; }
	internal static void atm(GSBalloonEx* p, Int32 nIndex, Int32 nValue)	{ asq(&p->m_param, nIndex, nValue); }
	internal static Int32 atl(GSBalloonEx* p, Int32 nIndex)	{ return asr(&p->m_param, nIndex); }
	internal static void ath(GSBalloonEx* p, Int32 nType)	{ p->m_nColorBkType = nType; }
	internal static void atg(GSBalloonEx* p, UInt32 clrBegin, UInt32 clrMid, UInt32 clrEnd)	{ p->m_clrBegin = clrBegin; p->m_clrMid = clrMid; p->m_clrEnd = clrEnd; }
	internal static void atf(GSBalloonEx* p, UInt32 uEffect, byte nGranularity)	{ p->m_uEffect = uEffect; p->m_uGranularity = nGranularity; }
	internal static void ati(GSBalloonEx* p, UInt32 uDirection)	{ p->m_uDirection = uDirection; }
}
