using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// List of instantiated entry objects with single selection. Selection changes are reported through
/// OnEntrySelected, with -1 meaning none.
/// </summary>
public class ListboxManager : MonoBehaviour
{
    // Generic delegate to determine what properties need to be set on a newly-created
    // entry in this listbox.
    public delegate void FillEntryDelegate(int index, GameObject entry);

    // Generic delegate to iterate the list.  Return false to stop iteration.
    public delegate bool EntryIterateDelegate(int index, GameObject entry);

    // Generic delegate to tell the host that an entry has been selected.
    public delegate void EntrySelectedDelegate(int index);
    public event EntrySelectedDelegate OnEntrySelected;

    public GameObject m_listboxEntryPrefab;
    public string m_listboxEntryAssetID;
    public GameObject m_selectedEntry;
    public RectTransform m_entryParent;
    public RectTransform m_headerTransform;
    private List<GameObject> m_entries = new List<GameObject>();

    /// <summary>
    /// Adopts entries already placed as children, skipping the header. Indexes count only children
    /// carrying a ListboxEntry.
    /// </summary>
    private void Awake()
    {
        int idx = 0;
        for (int childIdx = 0; childIdx < transform.childCount; ++childIdx)
        {
            Transform child = transform.GetChild(childIdx);
            if (child == m_headerTransform)
                continue;

            ListboxEntry entry = child.GetComponent<ListboxEntry>();
            if (entry!= null)
            {
                entry.m_parentListbox = this;
                entry.m_entryIndex = idx++;
                m_entries.Add(entry.gameObject);
            }
        }
    }

    /// <summary>
    /// Remove all entries in the list.
    /// </summary>
    public void ClearList()
    {
        // Destroy takes effect at the end of the frame, so old entries stay in the hierarchy until
        // then. The tracking list empties at once.
        foreach (GameObject entry in m_entries)
        {
            if (entry.transform != m_headerTransform)
                Destroy(entry);
        }
        m_entries.Clear();
    }

    /// <summary>
    /// Add entry to the end of the listbox.
    /// </summary>
    /// <param name="userData">
    /// Will be available in the created entry's "m_userData" field.  Used to store any value
    /// you'd like associated with the entry.
    /// </param>
    /// <param name="fillEntryCallback">
    /// Method to be called on be the ListManager to fill any required custom information
    /// on the entry.
    /// </param>
    public GameObject AppendEntry(object userData, FillEntryDelegate fillEntryCallback)
    {
        return InsertEntry(userData, fillEntryCallback, -1);
    }

    /// <summary>
    /// Add entry to the list at specific index.
    /// </summary>
    /// <param name="userData">
    /// Will be available in the created entry's "m_userData" field.  Used to store any value
    /// you'd like associated with the entry.
    /// </param>
    /// <param name="fillEntryCallback">
    /// Method to be called on be the ListManager to fill any required custom information
    /// on the entry.
    /// </param>
    /// <param name="index">
    /// Index location in the listbox where the new entry should be placed.  -1 to place
    /// the new entry at the end of the listbox.
    /// </param>
    public GameObject InsertEntry(object userData, FillEntryDelegate fillEntryCallback, int index)
    {
        GameObject newEntryPrefab = null;

        GameObject unityPrefab = m_listboxEntryPrefab;
        // A non-empty asset ID takes precedence over the prefab field. With no prefab, nothing is
        // added and null is returned.
        if (!string.IsNullOrEmpty(m_listboxEntryAssetID))
            unityPrefab = (GameObject)AssetBundleManager.LoadAsset(m_listboxEntryAssetID, "uiassets");
        if (unityPrefab != null)
        {
            GameObject newEntryObject = Object.Instantiate(unityPrefab, m_entryParent);
            RectTransform newEntryTransform = newEntryObject.GetComponent<RectTransform>();
            if (index > -1)
            {
                // insert at the desired index
                newEntryTransform.SetSiblingIndex(index);
                m_entries.Insert(index, newEntryObject);
                for (int i = index + 1; i < m_entries.Count; ++i)
                {
                    ListboxEntry followingEntry = m_entries[i].GetComponent<ListboxEntry>();
                    if (followingEntry != null)
                        followingEntry.m_entryIndex = i;
                }
            }
            else
            {
                // add to end of list
                index = m_entries.Count;
                m_entries.Add(newEntryObject);
            }

            ListboxEntry listboxEntry = newEntryObject.GetComponent<ListboxEntry>();
            if (listboxEntry == null)
            {
                listboxEntry = newEntryObject.AddComponent<ListboxEntry>();
            }
            listboxEntry.m_entryIndex = index;
            listboxEntry.m_userData = userData;
            // Prefabs may be saved with these markers active.
            listboxEntry.m_highlightObject?.SetActive(false);
            listboxEntry.m_selectionObject?.SetActive(false);
            listboxEntry.m_parentListbox = this;

            if (fillEntryCallback != null)
            {
                // Runs after m_userData is set, so the callback can read it.
                fillEntryCallback(index, newEntryObject);
            }

            newEntryPrefab = newEntryObject;
        }

        return newEntryPrefab;
    }

    /// <summary>
    /// Iterate all entries in the list.
    /// </summary>
    /// <param name="callback">
    /// Delegate to be called for each entry in the list.  Return false from the callback
    /// to stop iteration.
    /// </param>
    public void IterateEntries(EntryIterateDelegate callback)
    {
        if (callback != null)
        {
            for (int i = 0; i < m_entries.Count; ++i)
            {
                if (!callback(i, m_entries[i]))
                    break;
            }
        }
    }

    /// <summary>
    /// Return entry at specific index in the list.
    /// </summary>
    public GameObject GetEntry(int index)
    {
        // Out-of-range returns null here, while SelectEntry throws.
        if (index > -1 && index < m_entries.Count)
        {
            return m_entries[index];
        }

        return null;
    }

    public int EntryCount()
    {
        if (m_entries == null)
            return 0;
        return m_entries.Count;
    }

    /// <summary>
    /// Highlight the entry in the listbox at the specified index and, optionally, notify
    /// the host that the selection change just happened.
    /// </summary>
    public void SelectEntry(int index, bool sendMessage = true)
    {
        // Throws for out-of-range, including -1. Use UnselectEntry to clear the selection.
        if (index < 0 || index >= m_entries.Count)
            throw new System.IndexOutOfRangeException();

        // The previous entry is cleared silently, so the host gets one notification per change.
        UnselectEntry(false);

        m_selectedEntry = m_entries[index];
        ListboxEntry listboxEntry = m_selectedEntry?.GetComponent<ListboxEntry>();
        if (listboxEntry != null)
        {
            listboxEntry.m_highlightObject?.SetActive(false);
            listboxEntry.m_selectionObject?.SetActive(true);
        }

        if (sendMessage)
            OnSelectEntry(index);
    }

    /// <summary>
    /// Seclect no entry and, optionally, notify the host that the selection change just happened.
    /// </summary>
    public void UnselectEntry(bool sendMessage = true)
    {
        if (m_selectedEntry != null)
        {
            ListboxEntry listboxEntry = m_selectedEntry.GetComponent<ListboxEntry>();
            if (listboxEntry != null)
            {
                listboxEntry.m_highlightObject?.SetActive(false);
                listboxEntry.m_selectionObject?.SetActive(false);
            }
            m_selectedEntry = null;
        }

        // -1 is sent even when nothing was selected.
        if(sendMessage)
            OnSelectEntry(-1);
    }

    /// <summary>
    /// Return the currently selected entry, or null if nothing is selected.
    /// </summary>
    public ListboxEntry GetSelectedEntry()
    {
        if (m_selectedEntry != null)
            return m_selectedEntry.GetComponent<ListboxEntry>();
        return null;
    }

    /// <summary>
    /// Notifies the host that the entry at the provided index has been selected.
    /// </summary>
    public void OnSelectEntry(int index)
    {
        OnEntrySelected?.Invoke(index);
    }
}
