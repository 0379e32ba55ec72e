/*
 * Wraps a native balloon parameter block, which this object either owns or borrows. An owned block
 * is a new 60-byte allocation handed to a native call, or a new block that asv then receives
 * together with a source block. A borrowed block is a pointer handed in, such as the balloon's own
 * parameters in GSOBalloonEx.ReadParam. Properties read and write fields at fixed byte offsets,
 * and sizes go through native calls keyed by EnumSizeIndexEx. Disposing frees only an owned block
 * and then nulls the pointer, so later members return defaults.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

public enum EnumShowModeEx{
	BALLOON		= 0x0,	//使用气球模式显示
	BALLOONEX	= 0x1,	//使用扩展气球模式显示
	EXPLORER	= 0x2,	//使用资源管理器信息模式显示
};

public enum EnumContentTypeEx{
	TEXT		= 0x0,//纯文本
	LINK		= 0x1,//网络连接,只能对 BALLOONEX 模式设置,下载链接进行处理,其他模式设置为本类型时和纯文本一样处理
};

public enum EnumSizeIndexEx{		//气球尺寸索引 ( 全部为 int 类型 )
	ROUNDED_CX = 0x0,	//圆角长
	ROUNDED_CY = 0x1,	//圆角高
	MARGIN_CX = 0x2,	//扩展气球的边域长,关闭按钮和下箭头均占用此区域
	MARGIN_CY = 0x3,	//扩展气球的边域高
	CONTENT_CX = 0x4,	//内容长
	CONTENT_CY = 0x5,	//内容高
	ANCHOR_WIDTH = 0x6,	//指向锚长
	ANCHOR_HEIGHT = 0x7,//指向锚高
	ANCHOR_MARGIN = 0x8,//指向锚边域长（边域会被并入显示内容）
	CLOSEBUTTON_OFFSET = 0x9,	//关闭按钮偏移量
	WINDOWED_OFFSET = 0xA,		//气球离控件的距离
};

public class GSOBalloonParam:IDisposable{
	
	unsafe private GSBalloonParam* m_pBalloonParam;
	private bool m_bDisposable;
	unsafe internal GSBalloonParam* gscHandle { get { return m_pBalloonParam; } }

	unsafe public GSOBalloonParam(){
		GSBalloonParam* pBalloonParam = (GSBalloonParam*)Module1.@new(60u);
		GSBalloonParam* pCreated = null;
		bool bCreated = false;
		try{
			pCreated = pBalloonParam!=null ? Module1.asp(pBalloonParam) : null;
			bCreated = true;
		}finally{
			// The finally block frees the raw allocation only when the native call throws, so a
			// failed construction does not leak; on success the result holds it.
			if(!bCreated) Module1.delete((void*)pBalloonParam);	//构造失败时释放已分配的内存
		}
		m_pBalloonParam = pCreated;
		m_bDisposable = true;
	}

	/// <summary>
	/// When bClone is set to false,GSOBalloonParam will takes the pBalloonParam as GSBalloonParam*.
	/// </summary>
	unsafe internal GSOBalloonParam(GSBalloonParam* pBalloonParam,[MarshalAs(UnmanagedType.U1)]bool bClone){
		// With bClone, a new block is built as in the public constructor and then asv receives it
		// together with pBalloonParam; this object owns the new block.
		if(bClone){
			GSBalloonParam* pNewParam = (GSBalloonParam*)Module1.@new(60u);
			GSBalloonParam* pCreated = null;
			bool bCreated = false;
			try{
				pCreated = pNewParam!=null ? Module1.asp(pNewParam) : null;
				bCreated = true;
			}finally{
				if(!bCreated) Module1.delete((void*)pNewParam);
			}
			m_pBalloonParam = pCreated;
			Module1.asv(m_pBalloonParam,pBalloonParam);
			m_bDisposable = true;
		}else{
			// Borrowed: the block belongs to the caller, so disposal must not free it.
			m_pBalloonParam = pBalloonParam;
			m_bDisposable = false;
		}	
	}

	/// <summary>
	/// Takes ownership of an existing block, which disposal will free.
	/// </summary>
	unsafe internal GSOBalloonParam(GSBalloonParam* pBalloonParam){
		m_pBalloonParam = pBalloonParam;
		m_bDisposable = true;
	}
	
	public String Content
	{
		// Offsets 56 and 52 hold native string objects read through atr; with no block the result
		// is "".
		get {unsafe { return m_pBalloonParam!=null ? new String(Module1.atr((ATL.gz*)((byte*)m_pBalloonParam + 56))) : "";}}
	}
	
	public String TextType
	{
		get {unsafe { return m_pBalloonParam!=null ? new String(Module1.atr((ATL.gz*)((byte*)m_pBalloonParam + 52))) : ""; }}
	}
	
	public EnumShowModeEx ShowMode
	{
		// Stored as a raw Int32, so the setter accepts undefined values; ReadParam checks
		// IsDefined before assigning.
		get {unsafe { return m_pBalloonParam!=null ? (EnumShowModeEx)(*(Int32*)((byte*)m_pBalloonParam + 44)) : EnumShowModeEx.BALLOON; }}
		set {unsafe { if(m_pBalloonParam!=null) *(Int32*)((byte*)m_pBalloonParam + 44) = (Int32)value;}}
	}
	
	public EnumContentTypeEx ContentType
	{
		get {unsafe { return m_pBalloonParam!=null ? (EnumContentTypeEx)(*(Int32*)((byte*)m_pBalloonParam + 48)) : EnumContentTypeEx.TEXT; }}
		set {unsafe { if (m_pBalloonParam!=null) *(Int32*)((byte*)m_pBalloonParam + 48) = (Int32)value; }}
	}

	unsafe public void SetSize(EnumSizeIndexEx eSizeIndex, Int32 nValue)
	{
		unsafe { if (m_pBalloonParam!=null) Module1.asq(m_pBalloonParam, (Int32)eSizeIndex, nValue); }
	}

	unsafe public Int32 GetSize(EnumSizeIndexEx eSizeIndex)
	{
		return m_pBalloonParam!=null ? Module1.asr(m_pBalloonParam, (Int32)eSizeIndex) : 0;
	}
	
	/// <summary>
	/// Both Dispose paths end here; a second call finds the pointer null and does nothing.
	/// </summary>
	private unsafe void StartFinalizer(){
		//只有自动创建的才可删除
		if(m_bDisposable){
			GSBalloonParam* pBalloonParam = m_pBalloonParam;
			if(pBalloonParam!=null){
				Module1.asu(pBalloonParam);
				Module1.delete((void*)pBalloonParam);
			}
		}
		//不管自不自动创建，都归 NULL
		m_pBalloonParam = null;
	}
	private void __Dtor()	{ StartFinalizer();}
	[HandleProcessCorruptedStateExceptions]
	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool bDisposing)
	{
		if (bDisposing)
			StartFinalizer();	//用戶代码处理Dispose
		else
		{
			StartFinalizer();	//本类的释放代码处理Dispose
		}
	}
	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}
	
}
