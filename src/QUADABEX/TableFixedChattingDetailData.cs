/*
 * Parses one four-column row into a number, a next content number, a chat type and content text;
 * ChangeLocalizeData replaces the text with the first localized string.
 */
using System;
using System.Collections.Generic;

namespace QUADABEX {

public class TableFixedChattingDetailData {

	protected int _no;
	protected int _nextContentLink;
	protected FixedChatType _type;
	protected string _fixedChattingContent;

	/// <summary>
	/// TableFxiedChattingDetail
	/// </summary>
	public TableFixedChattingDetailData(string[] splitData)	{
		// Columns 0 to 2 must be integers or Convert.ToInt32 throws; column 2 is cast to the enum
		// unchecked.
		_no = Convert.ToInt32(splitData[0]);
		_nextContentLink = Convert.ToInt32(splitData[1]);
		_type = (FixedChatType)Convert.ToInt32(splitData[2]);
		_fixedChattingContent = splitData[3];
	}

	#region Properties

	public int no
	{
		get
		{
			return _no;
		}
	}
	public int nextContentLink
	{
		get
		{
			return _nextContentLink;
		}
	}
	public FixedChatType type
	{
		get
		{
			return _type;
		}
	}
	public string fixedChattingContent
	{
		get
		{
			return _fixedChattingContent;
		}
	}
	#endregion

	public void ChangeLocalizeData(List<string> localizeString)
	{
		_fixedChattingContent = localizeString[0];
	}
}

} // namespace QUADABEX
