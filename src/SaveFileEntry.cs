/*
 * Shows a save file's name and its last-write date and time in a list row. The data comes from a
 * SaveFileEntryInfo stored in the inherited m_userData.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class SaveFileEntry : ListboxEntry
{
	public Text m_saveNameText;
	public Text m_saveDateText;
	public Text m_saveTimeText;

	public struct SaveFileEntryInfo
	{
		public string displayName;
		public string gameVersion;
		public int saveVersion;
		public FileInfo saveInfo;
	}

	public void Start()
	{
		// Start reads the user data once, so it must be set before the entry's first frame; rows
		// with no user data stay blank.
		if (m_userData != null)
		{
			SaveFileEntryInfo info = (SaveFileEntryInfo)m_userData;
			if (m_saveNameText != null)
			{
				m_saveNameText.text = info.displayName;
			}
			if (m_saveDateText != null)
			{
				// Date and time come from the file's last write time, in the local culture's short
				// formats.
				m_saveDateText.text = info.saveInfo.LastWriteTime.ToShortDateString();
			}
			if (m_saveTimeText != null)
			{
				m_saveTimeText.text = info.saveInfo.LastWriteTime.ToShortTimeString();
			}
		}
	}
}
