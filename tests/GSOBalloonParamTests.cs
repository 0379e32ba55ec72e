/*
 * Checks that a new GSOBalloonParam starts at BALLOON, TEXT, empty strings and zero sizes. Each
 * size slot should read back 100 plus its index, so a mixed-up slot shows. After Dispose, setters
 * should be ignored and getters should give defaults.
 */
using System;
using Xunit;

public class GSOBalloonParamTests{

	[Fact]
	public void NewParamReadsBackWhatIsSetAndDefaultsAfterDispose(){
		GSOBalloonParam param = new GSOBalloonParam();
		Assert.Equal(EnumShowModeEx.BALLOON, param.ShowMode);
		Assert.Equal(EnumContentTypeEx.TEXT, param.ContentType);
		// The stub's atr gives null for an unset string; the wrapper is expected to turn that into
		// "".
		Assert.Equal("", param.Content);
		Assert.Equal("", param.TextType);

		param.ShowMode = EnumShowModeEx.EXPLORER;
		param.ContentType = EnumContentTypeEx.LINK;
		foreach(EnumSizeIndexEx eSize in Enum.GetValues(typeof(EnumSizeIndexEx))){
			Assert.Equal(0, param.GetSize(eSize));
			param.SetSize(eSize, 100 + (Int32)eSize);
		}
		foreach(EnumSizeIndexEx eSize in Enum.GetValues(typeof(EnumSizeIndexEx)))
			Assert.Equal(100 + (Int32)eSize, param.GetSize(eSize));
		Assert.Equal(EnumShowModeEx.EXPLORER, param.ShowMode);
		Assert.Equal(EnumContentTypeEx.LINK, param.ContentType);

		param.Dispose();
		param.ShowMode = EnumShowModeEx.BALLOONEX;
		param.SetSize(EnumSizeIndexEx.MARGIN_CX, 7);
		Assert.Equal(EnumShowModeEx.BALLOON, param.ShowMode);
		Assert.Equal(EnumContentTypeEx.TEXT, param.ContentType);
		Assert.Equal(0, param.GetSize(EnumSizeIndexEx.MARGIN_CX));
		Assert.Equal("", param.Content);
		param.Dispose();
	}
}
