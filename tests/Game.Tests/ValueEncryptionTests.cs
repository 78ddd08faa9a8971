using System;
using Xunit;

// J17: values go through AES as rewards and scores do.
public class ValueEncryptionTests : GameTest
{
	[Fact]
	public void EncryptedValuesComeBackAndEmptyTextThrows()
	{
		string cipher = AES.encryptStringAES("1234");
		Assert.NotEqual("1234", cipher);
		Assert.Equal("1234", AES.decryptStringAES(cipher));
		Assert.Throws<ArgumentNullException>(() => AES.encryptStringAES(string.Empty));
	}
}
