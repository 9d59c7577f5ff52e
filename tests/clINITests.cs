/*
 * The rules of clINI that both programs rely on.
 */
using System;
using System.IO;
using welmeRen.Core;
using Xunit;

namespace welmeRen.Tests
{
	public class clINITests
	{
		#region Functions
		[Fact]
		public void ofReadValue_MissingIsNull_EmptyIsEmpty_CaseIgnored()
		{
			// GetTempFileName creates the file, and clINI reads it again on each call, so the
			// contents can be written after the object is made.
			String					lsFile			= Path.GetTempFileName();
			clINI					lclINI			= new clINI(lsFile);

			File.WriteAllLines(lsFile, new String[] { "[One]", "Key=", "[Two]", "Other=2" });
			// "one" and "KEY" still match [One] and Key=, and the empty value comes back as "",
			// not null.
			Assert.Equal("", lclINI.ofReadValue("one", "KEY"));
			// Other lies in [Two], and the search within [One] stops at the next section line.
			Assert.Null(lclINI.ofReadValue("One", "Other"));
			Assert.Null(lclINI.ofReadValue("Three", "Key"));
			File.Delete(lsFile);
			Assert.Null(lclINI.ofReadValue("One", "Key"));
		}

		[Fact]
		public void ofWriteValue_ReplacesKey_AddsToSection_CreatesSection()
		{
			String					lsFile			= Path.GetTempFileName();
			clINI					lclINI			= new clINI(lsFile);

			File.WriteAllLines(lsFile, new String[] { "[One]", "Key=old", "", "[Two]", "Other=2" });
			lclINI.ofWriteValue("One", "key", "new");
			lclINI.ofWriteValue("One", "Added", "a");
			lclINI.ofWriteValue("Three", "Key", "3");

			// The replaced line takes the key's case as written ("key"), Added goes before the
			// blank line, and [Three] is appended at the end.
			Assert.Equal(new String[] { "[One]", "key=new", "Added=a", "", "[Two]", "Other=2", "[Three]", "Key=3" }, File.ReadAllLines(lsFile));
		}
		#endregion
	}
}
