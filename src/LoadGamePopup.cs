/*
 * Runs a save/load dialog whose list shows the files in the user's Saves folder, newest first. On
 * Start it stores itself in a static slot, enables saving only when the map scene is loaded, shows
 * the matching header and save controls, and fills the list. The list selection and the name field
 * stay linked: picking an entry copies its name into the field, and typing a name selects the
 * entry that matches it. A selected entry then means "this save already exists". Save, Load and
 * Delete act on the field text or the selected entry, and overwrite and delete happen inside
 * yes/no message box callbacks.
 */
using System.Collections.Generic;
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class LoadGamePopup : MonoBehaviour
{
	public InputField m_saveFileName = null;
	public Button m_LoadBtn = null;
	public Button m_SaveBtn = null;
	public Button m_DeleteBtn = null;
	public Button m_CancelBtn = null;
	public GameObject m_SaveBtnBG = null;
	public bool m_canSave = false;
	public ListboxManager m_saveFileList = null;
	public GameObject m_saveLoadHeader = null;
	public GameObject m_loadHeader = null;
	
	/// <summary>
	/// Read by IsVisible; it is set in Start and never cleared in this class.
	/// </summary>
	public static LoadGamePopup g_loadGamePopup = null;

	void Start () 
	{
		g_loadGamePopup = this;
		
		if (m_saveFileList != null)
		{
			// Removing the handler before adding it keeps this instance from being subscribed
			// twice.
			m_saveFileList.OnEntrySelected -= OnClickSaveEntry;
			m_saveFileList.OnEntrySelected += OnClickSaveEntry;	
			
			// When the map scene is not loaded, the popup is load-only: the save button, its
			// background and the save header are hidden and the name field is locked.
			m_canSave = Helpers.IsSceneLoaded("MapScene");
			
			m_SaveBtn.gameObject.SetActive( m_canSave );
			m_SaveBtnBG.gameObject.SetActive( m_canSave );
			if ( m_saveFileName != null )
			{
				m_saveFileName.interactable = m_canSave;
			}
			m_saveLoadHeader?.gameObject.SetActive( m_canSave );
			m_loadHeader?.gameObject.SetActive( !m_canSave );
			
			FillSaveList();
		}
	}
	
	private void FillSaveList()
	{
		if( m_saveFileList != null )
		{
			m_saveFileList.ClearList();
			
			// Saves are looked up in a Saves subfolder of the user data directory; if that folder
			// is missing, the list stays empty.
			string saveDir = Helpers.GetUserDataDir( "/Saves" );
			
			if ( Directory.Exists( saveDir ) )
			{
				DirectoryInfo outputFolder = new DirectoryInfo( saveDir );
				FileInfo[] fileArray = outputFolder.GetFiles();

				// sort by last write time first.
				Array.Sort( fileArray, delegate (FileInfo a, FileInfo b)
				{
                    // Comparing b to a sorts in descending order, so a file written at 11:00
                    // appears above one written at 10:00.
                    return b.LastWriteTimeUtc.CompareTo( a.LastWriteTimeUtc );
                });

				for ( int file = 0; file < fileArray.Length; ++file )
				{
					SaveAndLoadGame.GetSaveGameInfo( fileArray[file].Name, out string gameVersion, out int saveVersion );
					// Only files whose reported save version is -1 or higher get a list entry; any
					// lower value hides the file.
					if ( saveVersion >= -1 )
					{
						SaveFileEntry.SaveFileEntryInfo saveInfo = new SaveFileEntry.SaveFileEntryInfo();
						saveInfo.saveInfo = fileArray[file];
						// The shown name drops the extension, so "name.ext" is listed as "name".
						// The FileInfo is kept alongside it for loading and deleting.
						saveInfo.displayName = Path.GetFileNameWithoutExtension( fileArray[file].Name );
						saveInfo.gameVersion = gameVersion;
						saveInfo.saveVersion = saveVersion;
						
						// The info object becomes the entry's m_userData, which the click, typing
						// and button handlers cast back to SaveFileEntryInfo.
						m_saveFileList.AppendEntry( saveInfo, null );
					}
				}
			}
		}

		// Runs even when there is no list or folder, so buttons are refreshed after every rebuild,
		// including the one after a delete.
		UpdateButtons();
	}
	
	public void OnClickSaveEntry( int index )
	{
		if ( m_saveFileList != null && m_saveFileName != null )
		{
			ListboxEntry selEntry = m_saveFileList.GetSelectedEntry();
			if ( selEntry != null )
			{
				SaveFileEntry.SaveFileEntryInfo saveInfo = (SaveFileEntry.SaveFileEntryInfo)selEntry.m_userData;
				// Copies the chosen entry's name into the field, so pressing Save targets that
				// file and triggers the overwrite prompt.
				m_saveFileName.text = Path.GetFileNameWithoutExtension( saveInfo.displayName );
			}
		}

		UpdateButtons();
	}
	
	public void OnSaveTextChanged()
	{
		int hasSelection = 0;
		if ( m_saveFileName != null && m_saveFileList != null )
		{
			int indexToSelect = -1;
			
			// Scans entries in order and keeps the first index whose name equals the typed text.
			// The callback returns false at that point and true for non-matches.
			m_saveFileList.IterateEntries( 
				delegate ( int index, GameObject entryObj )
				{
					ListboxEntry listEntry = entryObj.GetComponent<ListboxEntry>();
					if ( listEntry != null )
					{
						SaveFileEntry.SaveFileEntryInfo saveInfo = (SaveFileEntry.SaveFileEntryInfo)listEntry.m_userData;
						// This match ignores letter case. Typing "save1" selects "Save1", so
						// saving under that name is treated as an overwrite.
						if ( string.Compare( saveInfo.displayName, m_saveFileName.text, StringComparison.OrdinalIgnoreCase ) == 0 )
						{
							indexToSelect = index;
							return false;
						}
					}
					return true;
				}
			);

			
			// With no match the selection is cleared, so Save writes a new file without asking.
			// With a match that entry is selected, so Save asks first.
			if ( indexToSelect == -1 )
			{
				m_saveFileList.UnselectEntry( true );
			}
			else
			{
				m_saveFileList.SelectEntry( indexToSelect, true );
			}
		}
		
		if ( hasSelection != 0 )
		{
			UpdateButtons();
		}
	}
	
	public void UpdateButtons()
	{
		if ( m_canSave == true )
		{
			// The save button is enabled only while the name field is not empty. When saving is
			// not allowed it is left alone, since Start hid it.
			m_SaveBtn.interactable = m_saveFileName != null && m_saveFileName.text.Length > 0;
		}
		
		// Load and Delete both need a selected entry.
		m_LoadBtn.interactable = ( m_saveFileList?.GetSelectedEntry() != null );
		m_DeleteBtn.interactable = ( m_saveFileList?.GetSelectedEntry() != null );
	}

	public void onClickButton_Save()
	{
		if ( m_saveFileName != null && m_saveFileName.text.Length > 0 )
		{
			bool isOverwrite = false;
		
			if ( m_saveFileList != null )
			{
				// Overwrite is decided from the list selection, not from the disk. A selection
				// exists when the typed name matched a listed save or an entry was clicked.
				if ( m_saveFileList.GetSelectedEntry() != null )
				{
					isOverwrite = true;
				}
			}
			
			
			if ( isOverwrite == true )
			{
				MessageBox.MessageBoxInfo msgInfo = new MessageBox.MessageBoxInfo();
				msgInfo.title = Localization.GetString( "Common", "Overwrite" );//Overwrite
				msgInfo.message = Localization.GetString( "Common", "OverwriteSaveMsg" );//"Do you wish to overwrite this existing save file?";
				msgInfo.isYesNo = true;
				// Saving, the sound and closing the popup happen only on Yes. Answering No leaves
				// the popup open with its state unchanged.
				msgInfo.callback =	delegate( bool isYes )
					{
						if ( isYes == true )
						{
							SaveAndLoadGame.SaveGame( m_saveFileName.text );
							SoundSystem.PlaySound( SoundFxType.Button_Ok );
							Destroy( this.gameObject );
						}
					};

				PopupManager.UnhidePopup_MessageBox( msgInfo );
			}
			else
			{
				SaveAndLoadGame.SaveGame( m_saveFileName.text );
				SoundSystem.PlaySound( SoundFxType.Button_Ok );
				Destroy( this.gameObject );
			}
		}
	}
	
	public void onClickButton_Load()
	{
		if ( m_saveFileList != null )
		{
			ListboxEntry selEntry = m_saveFileList.GetSelectedEntry();
			if ( selEntry != null )
			{
				SaveFileEntry.SaveFileEntryInfo saveInfo = (SaveFileEntry.SaveFileEntryInfo)selEntry.m_userData;

				// The file may be gone since the list was built, so loading is attempted only if
				// it still exists. LoadGame is given the bare file name, not the full path.
				if ( File.Exists( saveInfo.saveInfo.FullName ) == true )
				{
					SoundSystem.PlaySound( SoundFxType.Button_Ok );
					SaveAndLoadGame.LoadGame( saveInfo.saveInfo.Name );
				}
			}
		}
	}
	
	public void onClickButton_Delete()
	{
		if ( m_saveFileList != null )
		{
			ListboxEntry selEntry = m_saveFileList.GetSelectedEntry();
			if ( selEntry != null )
			{
				SaveFileEntry.SaveFileEntryInfo saveInfo = (SaveFileEntry.SaveFileEntryInfo)selEntry.m_userData;

				if ( File.Exists( saveInfo.saveInfo.FullName ) == true )
				{
					MessageBox.MessageBoxInfo msgInfo = new MessageBox.MessageBoxInfo();
					msgInfo.title = Localization.GetString( "Common", "Delete" );

					List<TextTagReplacement> replacements = new List<TextTagReplacement>();
					// Fills the SaveName tag in the localized delete message with the entry's
					// shown name.
					replacements.Add( new TextTagReplacement { qualifier = -1, tag = "SaveName", replacement = Path.GetFileNameWithoutExtension( saveInfo.displayName ) } );
					
					msgInfo.message = TextTagReplacer.ReplaceTags( Localization.GetString( "Common", "DeleteSaveMsg" ), replacements );
					msgInfo.isYesNo = true;
					msgInfo.callback = delegate( bool wasYes )
						{
							if ( wasYes == true )
							{
								// After deleting, the list is rebuilt from disk, so the entry
								// vanishes and the buttons are refreshed. The popup stays open.
								File.Delete( saveInfo.saveInfo.FullName );
								SoundSystem.PlaySound( SoundFxType.Button_Ok );
								FillSaveList();
							}
						};
					
					PopupManager.UnhidePopup_MessageBox( msgInfo );
				}
			}
		}
	}

	public void onClickButton_Cancel()
	{
		SoundSystem.PlaySound( SoundFxType.Button_Back );
		Destroy( this.gameObject );
	}
	
	public static bool IsVisible()
	{
		return (g_loadGamePopup != null);
	}
}
