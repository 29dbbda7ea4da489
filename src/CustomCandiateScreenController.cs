/*
 * Runs the custom candidate editor, which has two views. The details and stat-points view edits a
 * working CCandidateInfo. The bobblehead view edits a working BobbleheadConfig, shown on two live
 * models: one on a stand and one in a portrait set. Awake fills the spinners, dropdowns and lists
 * once and wires the handlers; Show must then load an existing candidate or the template, rebuild
 * both models and sync every control. Handlers write into the two working objects and push each
 * bobblehead change to both models at once, and OnSaveCandidate writes both as XML, cuts a round
 * portrait from the portrait camera and registers them with DataManager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;
using UnityEngine.Events;

public class CustomCandiateScreenController : MonoBehaviour
{
    /// <summary>
    /// Root of the whole screen. Show activates it and Hide deactivates it, along with the portrait
    /// container and set.
    /// </summary>
    public GameObject m_container;

    /// <summary>
    /// Shown together with m_infoContainer on the details view, and swapped against
    /// m_partsContainer and m_adjustmentsContainer when bobblehead editing starts or ends.
    /// </summary>
    [Header("config")]
    public GameObject m_statsContainer;
    public GameObject m_infoContainer;

    /// <summary>
    /// Each stat spinner holds a zero-based index. The stat value is that index plus a fixed base
    /// per stat: stamina 10, intelligence 3, charisma 4, media bias 3, minority appeal 3,
    /// experience 4, starting money 1.
    /// </summary>
    public SpinnerControl m_staminaSpinner;
    public SpinnerControl m_intelligenceSpinner;
    public SpinnerControl m_charismaSpinner;
    public SpinnerControl m_mediaBiasSpinner;
    public SpinnerControl m_minorityAppealSpinner;
    public SpinnerControl m_experienceSpinner;
    public SpinnerControl m_startingMoneySpinner;

    /// <summary>
    /// Each icon is tinted with the same color as its spinner's label, taken from the matching
    /// Helpers color function for the current stat value.
    /// </summary>
    public Image m_staminaIcon;
    public Image m_intelligenceIcon;
    public Image m_charismaIcon;
    public Image m_mediaBiasIcon;
    public Image m_minorityAppealIcon;
    public Image m_experienceIcon;
    public Image m_startingMoneyIcon;

    /// <summary>
    /// The option index is stored directly as m_politicalParty and read back the same way, so
    /// option order and party numbering are one and the same.
    /// </summary>
    public Dropdown m_partyDropdown;
    /// <summary>
    /// Filled in Awake with the map's state names in list order, so the selected index is the home
    /// state number.
    /// </summary>
    public Dropdown m_statesDropdown;
    /// <summary>
    /// Filled in Awake with ideology display names sorted alphabetically; its index points into
    /// m_ideologyOptions.
    /// </summary>
    public Dropdown m_ideologyDropdown;
    public Image m_imageIdeologyIcon;


    /// <summary>
    /// Stored in each stat spinner's m_userData, so the single shared OnOptionSpinnerChange handler
    /// can tell which stat to write.
    /// </summary>
    private enum StatSpinner
    {
        stamina,
        intelligence,
        charisma,
        mediaBias,
        minorityAppeal,
        experience,
        startingMoney
    }

    /// <summary>
    /// Its integer order indexes m_partSpinners and m_partSpinnerContainers. OnPartTypeModePicked
    /// also casts part-type listbox indexes straight to this enum, so those lists follow this
    /// order.
    /// </summary>
    private enum PartTypeMode
    {
        body,
        head,
        hair,
        hat,
        facialHair,
        mouth,
        nose,
        eyes,
        glasses,
        eyebrows,
        ears,
        prop
    }

    /// <summary>
    /// Set without notification from m_gender (0 for male, 1 for female), so loading a candidate
    /// does not fire the bobblehead swap in OnToggleMale or OnToggleFemale.
    /// </summary>
    public Toggle m_maleToggle;
    public Toggle m_femaleToggle;
    public Text m_statPointsLeftValue;
    public InputField m_firstNameValue;
    public InputField m_lastNameValue;
    public InputField m_electionHistory;
    public InputField m_descriptionValue;

    /// <summary>
    /// Working copy being edited. Show replaces it with a new instance filled through Copy, and
    /// DataManager receives it only in OnSaveCandidate.
    /// </summary>
    public CCandidateInfo m_candidateInfo = new CCandidateInfo();
    /// <summary>
    /// Points available above the stat bases. CanChangeSpinner refuses raises once m_pointsUsed
    /// reaches it.
    /// </summary>
    public int m_statPointBudget = 10;
    /// <summary>
    /// Recomputed from scratch by CalcRemainingPoints on every change, not incremented.
    /// </summary>
    public int m_pointsUsed = 0;
    public Text m_characteristicDescriptionValue;

    public GameObject m_customizeBobbleheadButtonContainer;

    [Header("bobblehead")]
    public GameObject m_partsContainer;
    public GameObject m_adjustmentsContainer;
    public ListboxManager m_partsList;
    /// <summary>
    /// Part type being edited. Sliders, flip, reset and the parts list all act on the components
    /// GetComponentsForType returns for it.
    /// </summary>
    private PartTypeMode m_partType;

    public Toggle m_flippedToggle;

    [Header("position")]
    public Slider m_leftRightSlider;
    public Slider m_upDownSlider;
    public Slider m_inOutSlider;

    [Header("scale")]
    public Slider m_girthSlider;
    public Slider m_heightSlider;
    public Slider m_sizeSlider;

    [Header("rotation")]
    public Slider m_yawSlider;
    public Slider m_pitchSlider;
    public Slider m_rollSlider;

    /// <summary>
    /// Working config handed to both models through SetConfig. Any part swap, slider or flip edit
    /// clears its m_isTemplate, which stops gender toggles from replacing it.
    /// </summary>
    public BobbleheadConfig m_bobblehead;
    /// <summary>
    /// Model under m_bobbleheadStand, rebuilt in Show with its neck component disabled.
    /// </summary>
    BobbleheadObject m_bobbleheadObject;
    public Transform m_bobbleheadStand;

    [Header("Parts")]
    public List<SpinnerControl> m_partSpinners;
    public GameObject[] m_partSpinnerContainers;
    public ListboxManager m_partTypeManager;

    [Header("Color")]
    public ColorPickerControl m_colorPicker;

    /// <summary>
    /// One swatch per BobbleheadColorID, indexed by the ID's integer. Show touches indexes 0 to 7,
    /// so at least eight are needed.
    /// </summary>
    public GameObject[] m_partColors;

    public Camera m_portraitCam;
    public GameObject m_portraitLookTarget;
    public GameObject m_portraitSet;
    public GameObject m_portraitAnchor;
    public GameObject m_portriatContainer;
    /// <summary>
    /// Second model under m_portraitAnchor, whose neck looks at m_portraitLookTarget. Every edit is
    /// applied to it as well as to the stand model.
    /// </summary>
    BobbleheadObject m_portraitBobblehead;

    /// <summary>
    /// Offered to the color picker as its palette only when the skin color is opened.
    /// </summary>
    public List<Color> m_skinTones;

    public ListboxManager m_textureManager;
    /// <summary>
    /// Texture the material had when the picker opened, so a cancel can put it back.
    /// </summary>
    string m_lastSelectedTexture;

    [Header("Camera")]
    public GameObject m_cameraControlsContainer;
    /// <summary>
    /// Update scales each of these speeds by Time.deltaTime and by a direction of plus or minus
    /// CAM_SPEED.
    /// </summary>
    public float m_cameraRotateSpeed;
    public float m_cameraZoomSpeed;
    public float m_cameraRiseSpeed;
    public float m_cameraMinZoomDistance;
    public float m_cameraMaxZoomDistance;
    /// <summary>
    /// The height limits are blended with their Zoomed counterparts by the camera's local z over
    /// m_cameraMaxZoomDistance, so the Zoomed pair applies fully at the maximum zoom distance.
    /// </summary>
    public float m_cameraMinHeight;
    public float m_cameraMaxHeight;
    public float m_cameraMinHeightZoomed;
    public float m_cameraMaxHeightZoomed;
    /// <summary>
    /// Depth-of-field focal length is the camera's horizontal distance to the target times this
    /// value. For example, a distance of 4 with 0.85 gives 3.4.
    /// </summary>
    public float m_cameraProcessFocalLengthMult = 0.85f;
    /// <summary>
    /// Each direction is 0 when idle, or plus or minus CAM_SPEED while a camera button is held.
    /// </summary>
    private int m_rotationDirection;
    private int m_zoomDirection;
    private int m_heightDirection;
    public Transform m_cameraViewTarget;
    public Transform m_cameraView;

    public PostProcessVolume m_processVolume;

    void Awake()
    {
        // In each call the fourth argument equals the base that OnOptionSpinnerChange adds to the
        // spinner index, such as 10 for stamina and 1 for starting money. Change the two together.
        string[] stamina_options = Helpers.GetEnumOptionStrings<StaminaValue>("{Stats:STAMINAVALUE_", "}", 16, 10, true);
        string[] intelligence_options = Helpers.GetEnumOptionStrings<IntelligenceValue>("{Stats:INTELLIGENCEVALUE_", "}", 9, 3, true);
        string[] charisma_options = Helpers.GetEnumOptionStrings<CharismaValue>("{Stats:CHARISMAVALUE_", "}", 8, 4, true);
        string[] mediabias_options = Helpers.GetEnumOptionStrings<MediaBiasValue>("{Stats:MEDIABIASVALUE_", "}", 9, 3, true);
        string[] minorityappeal_options = Helpers.GetEnumOptionStrings<MinorityAppealValue>("{Stats:MINORITYAPPEALVALUE_", "}", 9, 3, true);
        string[] experience_options = Helpers.GetEnumOptionStrings<ExperienceValue>("{Stats:EXPERIENCEVALUE_", "}", 8, 4, true);
        string[] startingmoney_options = Helpers.GetEnumOptionStrings<StartingMoneyValue>("{Stats:STARTINGMONEYVALUE_", "}", 6, 1, true);

        m_staminaSpinner.SetOptions(stamina_options);
        m_intelligenceSpinner.SetOptions(intelligence_options);
        m_charismaSpinner.SetOptions(charisma_options);
        m_mediaBiasSpinner.SetOptions(mediabias_options);
        m_minorityAppealSpinner.SetOptions(minorityappeal_options);
        m_experienceSpinner.SetOptions(experience_options);
        m_startingMoneySpinner.SetOptions(startingmoney_options);

        // Removing before adding leaves one subscription per spinner even if the handler was
        // already attached.
        m_staminaSpinner.OnChange -= OnOptionSpinnerChange;
        m_staminaSpinner.OnChange += OnOptionSpinnerChange;
        m_intelligenceSpinner.OnChange -= OnOptionSpinnerChange;
        m_intelligenceSpinner.OnChange += OnOptionSpinnerChange;
        m_charismaSpinner.OnChange -= OnOptionSpinnerChange;
        m_charismaSpinner.OnChange += OnOptionSpinnerChange;
        m_mediaBiasSpinner.OnChange -= OnOptionSpinnerChange;
        m_mediaBiasSpinner.OnChange += OnOptionSpinnerChange;
        m_minorityAppealSpinner.OnChange -= OnOptionSpinnerChange;
        m_minorityAppealSpinner.OnChange += OnOptionSpinnerChange;
        m_experienceSpinner.OnChange -= OnOptionSpinnerChange;
        m_experienceSpinner.OnChange += OnOptionSpinnerChange;
        m_startingMoneySpinner.OnChange -= OnOptionSpinnerChange;
        m_startingMoneySpinner.OnChange += OnOptionSpinnerChange;

        // CanChangeSpinner is asked before a spinner value moves and vetoes raises when no points
        // remain.
        m_staminaSpinner.CanChange -= CanChangeSpinner;
        m_staminaSpinner.CanChange += CanChangeSpinner;
        m_intelligenceSpinner.CanChange -= CanChangeSpinner;
        m_intelligenceSpinner.CanChange += CanChangeSpinner;
        m_charismaSpinner.CanChange -= CanChangeSpinner;
        m_charismaSpinner.CanChange += CanChangeSpinner;
        m_mediaBiasSpinner.CanChange -= CanChangeSpinner;
        m_mediaBiasSpinner.CanChange += CanChangeSpinner;
        m_minorityAppealSpinner.CanChange -= CanChangeSpinner;
        m_minorityAppealSpinner.CanChange += CanChangeSpinner;
        m_experienceSpinner.CanChange -= CanChangeSpinner;
        m_experienceSpinner.CanChange += CanChangeSpinner;
        m_startingMoneySpinner.CanChange -= CanChangeSpinner;
        m_startingMoneySpinner.CanChange += CanChangeSpinner;

        //the stat each spinner edits is stored in its userdata
        m_staminaSpinner.m_userData = StatSpinner.stamina;
        m_intelligenceSpinner.m_userData = StatSpinner.intelligence;
        m_charismaSpinner.m_userData = StatSpinner.charisma;
        m_mediaBiasSpinner.m_userData = StatSpinner.mediaBias;
        m_minorityAppealSpinner.m_userData = StatSpinner.minorityAppeal;
        m_experienceSpinner.m_userData = StatSpinner.experience;
        m_startingMoneySpinner.m_userData = StatSpinner.startingMoney;

        // Must run after the m_userData assignments above, because the handler's switch casts
        // them. It copies each spinner's starting index into m_candidateInfo, colors it and
        // recomputes the remaining points.
        OnOptionSpinnerChange(m_staminaSpinner);
        OnOptionSpinnerChange(m_intelligenceSpinner);
        OnOptionSpinnerChange(m_charismaSpinner);
        OnOptionSpinnerChange(m_mediaBiasSpinner);
        OnOptionSpinnerChange(m_minorityAppealSpinner);
        OnOptionSpinnerChange(m_experienceSpinner);
        OnOptionSpinnerChange(m_startingMoneySpinner);

        // Names are added in map order, so dropdown index i is state i, which OnStateDropdown
        // stores as m_homeState.
        List<CStateInfo> states = DataManager.GetMapInfo().m_stateInfo;
        List<string> state_names = new List<string>();
        for (int i = 0, c = states.Count; i < c; i++)
        {
            state_names.Add(states[i].m_strName);
        }
        m_statesDropdown.ClearOptions();
        m_statesDropdown.AddOptions(state_names);

        m_ideologyDropdown.ClearOptions();
        m_ideologyNames = new List<string>();
        m_ideologyInternalNames = new List<string>();

        // After sorting by display name, index i in the dropdown, m_ideologyOptions,
        // m_ideologyNames and m_ideologyInternalNames all refer to the same tree.
        // FillFromCandidateInfo and OnIdeologyDropdown rely on that parallel order.
        m_ideologyOptions.Clear();
        var ideology_dict = DataManager.GetIdeologyTrees();
        foreach (KeyValuePair<string, IdeologyTree> kvp in ideology_dict)
        {
            m_ideologyOptions.Add(kvp.Value);
        }
        m_ideologyOptions.Sort(delegate (IdeologyTree left, IdeologyTree right)
        {
            return left.m_strDisplayName.CompareTo(right.m_strDisplayName);
        });

        for (int i = 0; i < m_ideologyOptions.Count; ++i)
        {
            m_ideologyNames.Add(m_ideologyOptions[i].m_strDisplayName);
            m_ideologyInternalNames.Add(m_ideologyOptions[i].m_strInternalID);
        }

        m_ideologyDropdown.AddOptions(m_ideologyNames);

        // Typed text reaches m_candidateInfo only when editing ends, not on each keystroke.
        m_firstNameValue.onEndEdit.AddListener(OnEnterFirstName);
        m_lastNameValue.onEndEdit.AddListener(OnEnterLastName);
        m_descriptionValue.onEndEdit.AddListener(OnEnterDescription);
        m_electionHistory.onEndEdit.AddListener(OnEnterElectionHistory);

        if (m_partsList != null)
        {
            m_partsList.OnEntrySelected -= OnEntrySelected;
            m_partsList.OnEntrySelected += OnEntrySelected;
        }

        // Three events from the picker: live color changes, a confirmed pick and a cancel. The
        // cancel path also restores the texture.
        m_colorPicker.OnColorChanged -= OnColorPicked;
        m_colorPicker.OnColorChanged += OnColorPicked;
        m_colorPicker.OnColorPicked -= OnColorFinalPick;
        m_colorPicker.OnColorPicked += OnColorFinalPick;
        m_colorPicker.OnColorCanceled -= OnColorPickCanceled;
        m_colorPicker.OnColorCanceled += OnColorPickCanceled;

        if (m_partTypeManager != null)
        {
            // Tags each part-type entry with its own index. The callback returns true for every
            // entry, so the whole list is walked.
            m_partTypeManager.IterateEntries((int index, GameObject entryObj) =>
            {
                if (entryObj != null)
                {
                    entryObj.GetComponent<ListboxEntry>().m_userData = index;
                }
                return true;
            });

            m_partTypeManager.OnEntrySelected -= OnPartTypeModePicked;
            m_partTypeManager.OnEntrySelected += OnPartTypeModePicked;
        }

        // Part spinners and the texture list are built here once from the part manifest. Later
        // code only selects values in them.
        FillPartTypeSpinners();

        m_textureManager.OnEntrySelected -= OnTexturePicked;
        m_textureManager.OnEntrySelected += OnTexturePicked;

        FillTextureList();
    }

    /// <summary>
    /// Starts an editing session. It loads the given candidate and its bobblehead config, or the
    /// template for a new one, then rebuilds both models, sets the swatches, syncs every control
    /// and finishes on the details view.
    /// </summary>
    public void Show(CCandidateInfo candidateInfo, PartyCategories currentParty, bool allowPartyChange)
    {
        m_container.SetActive(true);
        // Both working objects are new instances filled through Copy below, so edits go to them
        // rather than straight to the objects DataManager returned.
        m_candidateInfo = new CCandidateInfo();
        m_bobblehead = new BobbleheadConfig();
        if(candidateInfo != null)
        {
            m_candidateInfo.Copy(candidateInfo);
            BobbleheadConfig config = DataManager.GetBobbleheadConfig(candidateInfo.m_configName);
            if(config != null)
            {
                m_bobblehead.Copy(config);
            }
        }
        else //new, template
        {
            // A new candidate takes the CustomCandidateTemplate values and the current party. Its
            // internal name is emptied, which OnSaveCandidate treats as never saved and replaces
            // with a generated one.
            CCandidateInfo templateCand = DataManager.GetCandidateInfo("CustomCandidateTemplate");
            m_candidateInfo.Copy(templateCand);
            m_candidateInfo.m_politicalParty = (int)currentParty;

            m_candidateInfo.m_internalName = "";
        }
        
        // An empty internal name means the candidate is new or its config was not found. Gender 0
        // then loads TemplateBobblehead and any other value loads TemplateBobblehead_Female.
        if(string.IsNullOrEmpty(m_bobblehead.m_internalName))
        {
            BobbleheadConfig template_config = DataManager.GetBobbleheadConfig((m_candidateInfo.m_gender == 0)? "TemplateBobblehead":"TemplateBobblehead_Female");
            if(template_config != null)
            {
                m_bobblehead.Copy(template_config);
            }
        }

        // Both models come from the same TemplateBobblehead prefab. Old children are destroyed
        // first so that repeated Show calls leave one model per parent; Unity's Destroy only
        // removes them at the end of the frame.
        GameObject asset = AssetBundleManager.LoadAsset<GameObject>("TemplateBobblehead", "candidates");
        if (asset != null)
        {
            if (m_bobbleheadStand != null)
            {
                foreach(Transform child in m_bobbleheadStand)
                {
                    Destroy(child.gameObject);
                }

                GameObject obj = Instantiate(asset, m_bobbleheadStand);
                m_bobbleheadObject = obj.GetComponent<BobbleheadObject>();
                if (m_bobbleheadObject != null)
                {
                    m_bobbleheadObject.SetConfig(m_bobblehead);
                    BobbleheadNeck neck = m_bobbleheadObject.GetComponentInChildren<BobbleheadNeck>();
                    if(neck != null)
                    {
                        // Only the stand model's neck is switched off. The portrait model's neck
                        // below is kept and aimed at m_portraitLookTarget.
                        neck.enabled = false;
                    }
                }

                if(m_portraitAnchor != null)
                {
                    foreach(Transform child in m_portraitAnchor.transform)
                    {
                        Destroy(child.gameObject);
                    }

                    obj = Instantiate(asset, m_portraitAnchor.transform);
                    m_portraitBobblehead = obj.GetComponent<BobbleheadObject>();
                    if (m_portraitBobblehead != null)
                    {
                        m_portraitBobblehead.SetConfig(m_bobblehead);
                        BobbleheadNeck portrait_neck = obj.GetComponentInChildren<BobbleheadNeck>();
                        if (portrait_neck != null)
                        {
                            portrait_neck.m_CamOverride = m_portraitLookTarget;
                        }
                    }
                }
            }

            if(m_portriatContainer != null)
            {
                m_portriatContainer.SetActive(true);
            }

            if(m_portraitSet != null)
            {
                m_portraitSet.gameObject.SetActive(true);
            }
        }
        
        // Walks color IDs 0 to 7. Each swatch image takes the material color as its tint and the
        // material texture as its sprite, or no sprite when the texture does not load from the
        // bobbleheadpart bundle.
        for(int c=0; c < 8; c++)
        {
            BobbleheadColorID colorID = (BobbleheadColorID)c;

            BobbleheadMaterial mat = BobbleheadHelper.GetMaterial(m_bobblehead, colorID);
            Texture2D texAsset = AssetBundleManager.LoadAsset<Texture2D>(mat.m_texture, "bobbleheadpart");

            Sprite img = null;
            if (texAsset != null)
            {
                img = Sprite.Create(texAsset, new Rect(0, 0, texAsset.width, texAsset.height), Vector2.one / 2);
            }

            Image[] images = m_partColors[c].GetComponentsInChildren<Image>();
            foreach(Image image in images)
            {
                image.color = mat.ToColor();
                image.sprite = img;
            }
                
        }

        // Controls only whether the user can change the party; the stored party value is still
        // shown.
        m_partyDropdown.interactable = allowPartyChange;

        FillFromCandidateInfo();

        // Returns to the details view. Because this counts as a cancel, it reloads m_bobblehead
        // from the candidate's m_configName (falling back to TemplateBobblehead) and reapplies it
        // to both models, which must already exist.
        OnFinishCustomizeBobblehead(true);
    }

    public void Hide()
    {
        if (m_portriatContainer != null)
        {
            m_portriatContainer.SetActive(false);
        }

        if (m_portraitSet != null)
        {
            m_portraitSet.gameObject.SetActive(false);
        }

        m_container.SetActive(false);
    }

    /// <summary>
    /// A lowering or unchanged value is always allowed, and a raise only while points remain. For
    /// example, with budget 10 and 10 points used, stamina may go from 13 to 12 but not to 14.
    /// </summary>
    private bool CanChangeSpinner(SpinnerControl spinner, int newValue)
    {
        //it must not be a raise, or you've got points left
        return spinner.GetValue() >= newValue || (m_statPointBudget - m_pointsUsed) > 0;
    }

    /// <summary>
    /// Converts the spinner index to the stat by adding its base, recolors the label and icon, and
    /// recomputes the points. For example, charisma index 2 stores m_charisma 6.
    /// </summary>
    private void OnOptionSpinnerChange(SpinnerControl spinner)
    {
        switch ((StatSpinner)spinner.m_userData)
        {
            case StatSpinner.stamina:
                m_candidateInfo.m_stamina = spinner.GetValue() + 10;
                spinner.m_label.color = Helpers.GetStaminaColor((StaminaValue)m_candidateInfo.m_stamina);
                m_staminaIcon.color = Helpers.GetStaminaColor((StaminaValue)m_candidateInfo.m_stamina);
                break;
            case StatSpinner.intelligence:
                m_candidateInfo.m_intelligence = spinner.GetValue() + 3;
                spinner.m_label.color = Helpers.GetIntelligenceColor((IntelligenceValue)m_candidateInfo.m_intelligence);
                m_intelligenceIcon.color = Helpers.GetIntelligenceColor((IntelligenceValue)m_candidateInfo.m_intelligence);
                break;
            case StatSpinner.charisma:
                m_candidateInfo.m_charisma = spinner.GetValue() + 4;
                spinner.m_label.color = Helpers.GetCharismaColor((CharismaValue)m_candidateInfo.m_charisma);
                m_charismaIcon.color = Helpers.GetCharismaColor((CharismaValue)m_candidateInfo.m_charisma);
                break;
            case StatSpinner.mediaBias:
                m_candidateInfo.m_mediaBias = spinner.GetValue() + 3;
                spinner.m_label.color = Helpers.GetMediaBiasColor((MediaBiasValue)m_candidateInfo.m_mediaBias);
                m_mediaBiasIcon.color = Helpers.GetMediaBiasColor((MediaBiasValue)m_candidateInfo.m_mediaBias);
                break;
            case StatSpinner.minorityAppeal:
                m_candidateInfo.m_minorityAppeal = spinner.GetValue() + 3;
                spinner.m_label.color = Helpers.GetMinorityAppealColor((MinorityAppealValue)m_candidateInfo.m_minorityAppeal);
                m_minorityAppealIcon.color = Helpers.GetMinorityAppealColor((MinorityAppealValue)m_candidateInfo.m_minorityAppeal);
                break;
            case StatSpinner.experience:
                m_candidateInfo.m_experience = spinner.GetValue() + 4;
                spinner.m_label.color = Helpers.GetExperienceColor((ExperienceValue)m_candidateInfo.m_experience);
                m_experienceIcon.color = Helpers.GetExperienceColor((ExperienceValue)m_candidateInfo.m_experience);
                break;
            case StatSpinner.startingMoney:
                m_candidateInfo.m_startingMoney = spinner.GetValue() + 1;
                spinner.m_label.color = Helpers.GetStartingMoneyColor((StartingMoneyValue)m_candidateInfo.m_startingMoney);
                m_startingMoneyIcon.color = Helpers.GetStartingMoneyColor((StartingMoneyValue)m_candidateInfo.m_startingMoney);
                break;
        }

        CalcRemainingPoints();
    }

    /// <summary>
    /// Points used are the sum of each stat minus its base. For example, stamina 12 and
    /// intelligence 5 with all others at base use 2 + 2 = 4, so with budget 10 the label shows 6.
    /// All spinners then refresh their buttons against the new count.
    /// </summary>
    void CalcRemainingPoints()
    {
        m_pointsUsed = m_candidateInfo.m_stamina - 10;
        m_pointsUsed += m_candidateInfo.m_intelligence - 3;
        m_pointsUsed += m_candidateInfo.m_charisma - 4;
        m_pointsUsed += m_candidateInfo.m_mediaBias - 3;
        m_pointsUsed += m_candidateInfo.m_minorityAppeal - 3;
        m_pointsUsed += m_candidateInfo.m_experience - 4;
        m_pointsUsed += m_candidateInfo.m_startingMoney - 1;

        m_statPointsLeftValue.text = (m_statPointBudget - m_pointsUsed).ToString();

        m_staminaSpinner.UpdateButtons();
        m_intelligenceSpinner.UpdateButtons();
        m_charismaSpinner.UpdateButtons();
        m_mediaBiasSpinner.UpdateButtons();
        m_minorityAppealSpinner.UpdateButtons();
        m_experienceSpinner.UpdateButtons();
        m_startingMoneySpinner.UpdateButtons();
    }

    public void OnPartyDropdown()
    {
        m_candidateInfo.m_politicalParty = m_partyDropdown.value;
    }

    public void OnStateDropdown()
    {
        m_candidateInfo.m_homeState = m_statesDropdown.value;
    }

    /// <summary>
    /// The dropdown index maps through the sorted m_ideologyOptions to an internal ID. The icon is
    /// left unchanged when DataManager has no tree for that ID.
    /// </summary>
    public void OnIdeologyDropdown()
    {
        m_candidateInfo.m_ideologyTree = m_ideologyOptions[m_ideologyDropdown.value].m_strInternalID;
        IdeologyTree tree = DataManager.GetIdeologyTree(m_candidateInfo.m_ideologyTree);
        if(tree != null)
        {
            m_imageIdeologyIcon.sprite = tree.GetImage();
        }
    }

    /// <summary>
    /// The passed value is not used; the field's current text is stored instead, as in the three
    /// handlers below.
    /// </summary>
    public void OnEnterFirstName(string value)
    {
        m_candidateInfo.m_firstName = m_firstNameValue.text;
    }

    public void OnEnterLastName(string value)
    {
        m_candidateInfo.m_lastName = m_lastNameValue.text;
    }

    public void OnEnterDescription(string value)
    {
        m_candidateInfo.m_description = m_descriptionValue.text;
    }

    public void OnEnterElectionHistory(string value)
    {
        m_candidateInfo.m_electionHistory = m_electionHistory.text;
    }

    /// <summary>
    /// While the config is still a template, switching gender swaps in the gender 0 template on
    /// both models. An edited bobblehead (m_isTemplate false) stays as it is, and only the gender
    /// number changes.
    /// </summary>
    public void OnToggleMale()
    {
        if (m_bobblehead.m_isTemplate)
        {
            BobbleheadConfig templateConfig = DataManager.GetBobbleheadConfig("TemplateBobblehead");
            m_bobblehead.Copy(templateConfig);
            m_bobbleheadObject.SetConfig(m_bobblehead);
            m_portraitBobblehead.SetConfig(m_bobblehead);
        }

        m_candidateInfo.m_gender = 0;
    }

    /// <summary>
    /// Same as OnToggleMale for gender 1, using the TemplateBobblehead_Female config.
    /// </summary>
    public void OnToggleFemale()
    {
        if (m_bobblehead.m_isTemplate)
        {
            BobbleheadConfig templateConfig = DataManager.GetBobbleheadConfig("TemplateBobblehead_Female");
            m_bobblehead.Copy(templateConfig);
            m_bobbleheadObject.SetConfig(m_bobblehead);
            m_portraitBobblehead.SetConfig(m_bobblehead);
        }

        m_candidateInfo.m_gender = 1;
    }

    /// <summary>
    /// Restores party, home state, gender, texts and ideology from CustomCandidateTemplate, or from
    /// a blank CCandidateInfo if it is missing, and leaves the stats alone. The gender toggles are
    /// set without notification, so the bobblehead is not swapped here.
    /// </summary>
    public void OnResetDetails()
    {
        CCandidateInfo info = DataManager.GetCandidateInfo("CustomCandidateTemplate");

        if (info == null) info = new CCandidateInfo();

        // A negative template party is stored as 0, the first dropdown option.
        m_candidateInfo.m_politicalParty = info.m_politicalParty >= 0 ? info.m_politicalParty : 0;
        m_candidateInfo.m_homeState = info.m_homeState;
        m_candidateInfo.m_gender = info.m_gender;
        m_candidateInfo.m_description = string.Copy(info.m_description);
        m_candidateInfo.m_electionHistory = string.Copy(info.m_electionHistory);
        m_candidateInfo.m_firstName = string.Copy(info.m_firstName);
        m_candidateInfo.m_lastName = string.Copy(info.m_lastName);
        m_candidateInfo.m_ideologyTree = string.Copy(info.m_ideologyTree);

        FillFromCandidateInfo();
    }

    /// <summary>
    /// Restores the seven stats only. FillFromCandidateInfo then resets the spinners and recomputes
    /// the remaining points from them.
    /// </summary>
    public void OnResetTraits()
    {
        CCandidateInfo info = DataManager.GetCandidateInfo("CustomCandidateTemplate");

        if (info == null) info = new CCandidateInfo();

        m_candidateInfo.m_stamina = info.m_stamina;
        m_candidateInfo.m_intelligence = info.m_intelligence;
        m_candidateInfo.m_charisma = info.m_charisma;
        m_candidateInfo.m_mediaBias = info.m_mediaBias;
        m_candidateInfo.m_minorityAppeal = info.m_minorityAppeal;
        m_candidateInfo.m_experience = info.m_experience;
        m_candidateInfo.m_startingMoney = info.m_startingMoney;

        FillFromCandidateInfo();
    }

    /// <summary>
    /// Pushes every m_candidateInfo value into the controls without firing their change handlers.
    /// It then recolors and recounts explicitly, since the spinner handler is not run here.
    /// </summary>
    void FillFromCandidateInfo()
    {
        // The placeholders only appear in the fields. m_candidateInfo keeps empty names until an
        // end-edit writes the field text back.
        m_firstNameValue.text = (m_candidateInfo.m_firstName.Length > 0) ? m_candidateInfo.m_firstName : "New";
        m_lastNameValue.text = (m_candidateInfo.m_lastName.Length > 0) ? m_candidateInfo.m_lastName : "Candidate";
        m_descriptionValue.text = m_candidateInfo.m_description;
        m_electionHistory.text = m_candidateInfo.m_electionHistory;
        m_maleToggle.SetIsOnWithoutNotify(m_candidateInfo.m_gender == 0);
        m_femaleToggle.SetIsOnWithoutNotify(m_candidateInfo.m_gender == 1);

        // An empty ideology selects index 0, the alphabetically first tree. OnIdeologyDropdown
        // then writes that tree's ID back into m_candidateInfo.
        int ideology_index = 0;
        if (!string.IsNullOrEmpty(m_candidateInfo.m_ideologyTree))
        {
            ideology_index = m_ideologyInternalNames.IndexOf(m_candidateInfo.m_ideologyTree);
        }
        m_ideologyDropdown.SetValueWithoutNotify(ideology_index);
        OnIdeologyDropdown();

        m_partyDropdown.SetValueWithoutNotify(m_candidateInfo.m_politicalParty);
        m_statesDropdown.SetValueWithoutNotify(m_candidateInfo.m_homeState);
        // Each stat is converted back to a spinner index by subtracting its base. For example,
        // m_stamina 12 selects stamina index 2.
        m_staminaSpinner.SetValue(m_candidateInfo.m_stamina - 10, false);
        m_intelligenceSpinner.SetValue(m_candidateInfo.m_intelligence - 3, false);
        m_charismaSpinner.SetValue(m_candidateInfo.m_charisma - 4, false);
        m_mediaBiasSpinner.SetValue(m_candidateInfo.m_mediaBias - 3, false);
        m_minorityAppealSpinner.SetValue(m_candidateInfo.m_minorityAppeal - 3, false);
        m_experienceSpinner.SetValue(m_candidateInfo.m_experience - 4, false);
        m_startingMoneySpinner.SetValue(m_candidateInfo.m_startingMoney - 1, false);

        m_staminaIcon.color = Helpers.GetStaminaColor((StaminaValue)m_candidateInfo.m_stamina);
        m_intelligenceIcon.color = Helpers.GetIntelligenceColor((IntelligenceValue)m_candidateInfo.m_intelligence);
        m_charismaIcon.color = Helpers.GetCharismaColor((CharismaValue)m_candidateInfo.m_charisma);
        m_mediaBiasIcon.color = Helpers.GetMediaBiasColor((MediaBiasValue)m_candidateInfo.m_mediaBias);
        m_minorityAppealIcon.color = Helpers.GetMinorityAppealColor((MinorityAppealValue)m_candidateInfo.m_minorityAppeal);
        m_experienceIcon.color = Helpers.GetExperienceColor((ExperienceValue)m_candidateInfo.m_experience);
        m_startingMoneyIcon.color = Helpers.GetStartingMoneyColor((StartingMoneyValue)m_candidateInfo.m_startingMoney);
        m_staminaSpinner.m_label.color = Helpers.GetStaminaColor((StaminaValue)m_candidateInfo.m_stamina);
        m_intelligenceSpinner.m_label.color = Helpers.GetIntelligenceColor((IntelligenceValue)m_candidateInfo.m_intelligence);
        m_charismaSpinner.m_label.color = Helpers.GetCharismaColor((CharismaValue)m_candidateInfo.m_charisma);
        m_mediaBiasSpinner.m_label.color = Helpers.GetMediaBiasColor((MediaBiasValue)m_candidateInfo.m_mediaBias);
        m_minorityAppealSpinner.m_label.color = Helpers.GetMinorityAppealColor((MinorityAppealValue)m_candidateInfo.m_minorityAppeal);
        m_experienceSpinner.m_label.color = Helpers.GetExperienceColor((ExperienceValue)m_candidateInfo.m_experience);
        m_startingMoneySpinner.m_label.color = Helpers.GetStartingMoneyColor((StartingMoneyValue)m_candidateInfo.m_startingMoney);
        CalcRemainingPoints();
    }

    /// <summary>
    /// Saves the working candidate and config as two XML files in the user Candidates folder,
    /// renders a round portrait when the portrait camera has a target texture, and registers both
    /// objects with DataManager.
    /// </summary>
    public void OnSaveCandidate()
    {
        if(m_candidateInfo.m_internalName == "")
        {
            // The first and last name are joined, followed by an underscore and a new GUID, so
            // candidates with the same name still get distinct internal and file names. Later
            // saves keep this name.
            m_candidateInfo.m_internalName = m_candidateInfo.m_firstName + m_candidateInfo.m_lastName + "_" + System.Guid.NewGuid().ToString();
        }
        // The config takes the same internal name, and m_configName below links the candidate to
        // it.
        m_bobblehead.m_internalName = string.Copy(m_candidateInfo.m_internalName);

        string directory = Helpers.GetUserDataDir("/Candidates");
        if (!System.IO.Directory.Exists(directory))
        {
            System.IO.Directory.CreateDirectory(directory);
        }
        
        // Paths are only assigned when missing, so re-saving an existing candidate overwrites the
        // same .xml and .candidatecfgxml files.
        if(string.IsNullOrEmpty(m_candidateInfo.m_filePath))
        {
            string path = directory + "/" + m_candidateInfo.m_internalName + ".xml";
            m_candidateInfo.m_filePath = path;
        }
        if(string.IsNullOrEmpty(m_bobblehead.m_filePath))
        {
            string config_path = directory + "/" + m_candidateInfo.m_internalName + ".candidatecfgxml";
            m_bobblehead.m_filePath = config_path;
        }

        m_candidateInfo.m_isCustom = true;
        m_candidateInfo.m_configName = m_bobblehead.m_internalName;
        m_candidateInfo.m_fileVersion = 1;

        XMLSaver.SaveXML(m_candidateInfo.m_filePath, m_candidateInfo);
        XMLSaver.SaveXML(m_bobblehead.m_filePath, m_bobblehead);

        if(m_portraitCam != null && m_portraitCam.targetTexture != null)
        {
            RenderTexture targetTexture = m_portraitCam.targetTexture;
            Texture2D image = new Texture2D(targetTexture.width, targetTexture.height, TextureFormat.RGBA32, false);

            // Read the render texture contents into the texture
            RenderTexture.active = targetTexture;
            // ReadPixels copies from RenderTexture.active, so the camera's target texture has to
            // be made active first.
            image.ReadPixels(new Rect(0, 0, targetTexture.width, targetTexture.height), 0, 0);

            //=============cut out circle==================
            float radius = image.width / 2f;
            // The center and radius both come from the width, giving a circle inscribed across the
            // image width.
            Vector2 center = Vector2.one * radius;
            Color color = Color.clear;

            for (int i = 0; i < image.width; ++i)
            {
                for (int j = 0; j < image.height; ++j)
                {
                    
                    float distance = Vector2.Distance(center, new Vector2(i,j));
                    if(distance > radius)
                    {
                        color = image.GetPixel(i, j);
                        // A pixel just outside the circle fades out over one pixel. With radius
                        // 128, a distance of 128.5 gives alpha 0.5, and 129 or more gives 0;
                        // pixels at or inside the radius are left untouched.
                        float alpha = Mathf.InverseLerp(radius + 1, radius, distance);
                        color.a = alpha;
                        image.SetPixel(i,j,color);
                    }
                }
            }
            // Apply uploads the edited pixels so the portrait and thumbnail use the cut-out image.
            image.Apply();

            Debug.Log("Setting new portrait");

            m_candidateInfo.m_cachedPortrait = image;
            BobbleheadHelper.SaveBobbleheadThumbnail(m_bobblehead, image);
        }

        // Registering the saved objects makes them available through DataManager without reloading
        // the files.
        DataManager.AddOrReplaceCustomCandidate(m_candidateInfo);
        DataManager.AddBobbleheadConfig(m_bobblehead);
    }

    /// <summary>
    /// Switches to the bobblehead view. It selects the first part type and sets every part spinner
    /// to the part currently in m_bobblehead, then hides the customize button.
    /// </summary>
    public void OnClickCustomizeBobblehead()
    {
        if (m_statsContainer != null)
        {
            m_statsContainer.SetActive(false);
        }

        if (m_infoContainer != null)
        {
            m_infoContainer.SetActive(false);
        }

        if (m_partsContainer != null)
        {
            m_partsContainer.SetActive(true);
        }

        if (m_adjustmentsContainer != null)
        {
            m_adjustmentsContainer.SetActive(true);
        }

        if (m_partTypeManager != null)
        {
            m_partTypeManager.SelectEntry(0);
        }
        if (m_partTypeManager != null)
        {
            m_partTypeManager.SelectEntry(0);
        }

        // Uses the part-name lists stored by FillPartTypeSpinner, so those spinners must already
        // be filled, which Awake does.
        SelectPartSpinnerValueByComponent(PartTypeMode.body);
        SelectPartSpinnerValueByComponent(PartTypeMode.head);
        SelectPartSpinnerValueByComponent(PartTypeMode.hair);
        SelectPartSpinnerValueByComponent(PartTypeMode.hat);
        SelectPartSpinnerValueByComponent(PartTypeMode.facialHair);
        SelectPartSpinnerValueByComponent(PartTypeMode.mouth);
        SelectPartSpinnerValueByComponent(PartTypeMode.nose);
        SelectPartSpinnerValueByComponent(PartTypeMode.eyes);
        SelectPartSpinnerValueByComponent(PartTypeMode.glasses);
        SelectPartSpinnerValueByComponent(PartTypeMode.eyebrows);
        SelectPartSpinnerValueByComponent(PartTypeMode.ears);
        SelectPartSpinnerValueByComponent(PartTypeMode.prop);

        if (m_customizeBobbleheadButtonContainer != null)
        {
            m_customizeBobbleheadButtonContainer.SetActive(false);
        }
    }

    /// <summary>
    /// Leaves the part spinners empty when the part manifest is missing.
    /// </summary>
    void FillPartTypeSpinners()
    {
        BobbleheadComponentManifest manifest = DataManager.GetPartManifest();
        if (manifest != null)
        {
            FillPartTypeSpinner(PartTypeMode.body, manifest);
            FillPartTypeSpinner(PartTypeMode.head, manifest);
            FillPartTypeSpinner(PartTypeMode.hair, manifest);
            FillPartTypeSpinner(PartTypeMode.hat, manifest);
            FillPartTypeSpinner(PartTypeMode.facialHair, manifest);
            FillPartTypeSpinner(PartTypeMode.mouth, manifest);
            FillPartTypeSpinner(PartTypeMode.nose, manifest);
            FillPartTypeSpinner(PartTypeMode.eyes, manifest);
            FillPartTypeSpinner(PartTypeMode.glasses, manifest);
            FillPartTypeSpinner(PartTypeMode.eyebrows, manifest);
            FillPartTypeSpinner(PartTypeMode.ears, manifest);
            FillPartTypeSpinner(PartTypeMode.prop, manifest);
        }
    }

    /// <summary>
    /// Builds one part spinner from the manifest list for its type. The spinner shows display names
    /// and keeps the full part names in m_userData, so an index converts back to a name.
    /// </summary>
    void FillPartTypeSpinner(PartTypeMode mode, BobbleheadComponentManifest manifest)
    {
        var list = manifest.GetManifestForType(GetComponentType(mode));

        if (list != null && m_partSpinners.Count > (int)mode && m_partSpinners[(int)mode] != null)
        {
            // A part type with nothing in the manifest hides its whole spinner container.
            m_partSpinnerContainers[(int)mode].SetActive(list.Count > 0);
            int selectedIndex = 0;

            List<string> displaynames = new List<string>();
            List<string> fullpartnames = new List<string>();
            for (int i = 0; i < list.Count; ++i)
            {
                string catPath = "bobbleheadpart";
                // An entry with a BobbleheadPart prefab shows that part's display name. An entry
                // that only loads as a Material shows its own path. Entries that load as neither
                // are skipped, which keeps both lists the same length.
                GameObject asset = AssetBundleManager.LoadAsset<GameObject>(list[i], catPath);
                if (asset != null)
                {
                    BobbleheadPart part = asset.GetComponent<BobbleheadPart>();

                    if (part != null)
                    {
                        displaynames.Add(part.displayName);
                        fullpartnames.Add(list[i]);
                    }
                }
                else
                {
                    Material mat = AssetBundleManager.LoadAsset<Material>(list[i], catPath);
                    if(mat != null)
                    {
                        displaynames.Add(list[i]);
                        fullpartnames.Add(list[i]);
                    }
                }
            }

            // Option index i always pairs with fullpartnames[i]. ClearCallbacks removes earlier
            // handlers before OnPartSpinnerChange is attached, and the names are set with
            // m_translateOptions off.
            m_partSpinners[(int)mode].SetOptions(displaynames.ToArray(), selectedIndex, false);
            m_partSpinners[(int)mode].m_userData = fullpartnames;
            m_partSpinners[(int)mode].ClearCallbacks();
            m_partSpinners[(int)mode].OnChange += OnPartSpinnerChange;
            m_partSpinners[(int)mode].m_translateOptions = false;
        }
    }

    /// <summary>
    /// Selects the spinner option whose full name matches the config's current part. If the part is
    /// not in the list, the spinner keeps its old value.
    /// </summary>
    void SelectPartSpinnerValueByComponent(PartTypeMode mode)
    {
        if (m_bobblehead == null) return;

        BobbleheadComponent component = BobbleheadHelper.GetComponent(m_bobblehead, GetComponentType(mode));
        
        if(component != null && m_partSpinners.Count > (int)mode && m_partSpinners[(int)mode] != null)
        {
            int index = ((List<string>)m_partSpinners[(int)mode].m_userData).IndexOf(component.m_partname);
            if(index >= 0)
            {
                m_partSpinners[(int)mode].SetValue(index, false);
            }
        }
    }

    /// <summary>
    /// The spinner's position in m_partSpinners gives the part type. Its selected index, looked up
    /// in the m_userData name list, gives the new part name.
    /// </summary>
    void OnPartSpinnerChange(SpinnerControl spinner)
    {
        Debug.Log("part spinner changed");
        int index = m_partSpinners.IndexOf(spinner);
        m_partType = (PartTypeMode)index;
        BobbleheadComponentType partType = GetComponentType(m_partType);
        string selectedValue = ((List<string>)spinner.m_userData)[spinner.GetValue()];

        Dictionary<BobbleheadComponentType, BobbleheadComponent> subparts = GetComponentsForType(m_partType);
        foreach (KeyValuePair<BobbleheadComponentType, BobbleheadComponent> kvp in subparts)
        {
            if (kvp.Value.m_partname != selectedValue)
            {
                // Each side of a pair (eyes, eyebrows, ears) that differs gets a fresh copy that
                // keeps its position, scale, rotation and flip but has the new part name. That
                // copy replaces the config's component and is sent to both models.
                BobbleheadComponent component = new BobbleheadComponent();
                component.Copy(kvp.Value);
                component.m_partname = selectedValue;
                m_bobblehead.m_isTemplate = false;
                SetComponentByType(kvp.Key, component);
                m_bobbleheadObject.UpdatePart(kvp.Key, component);
                m_portraitBobblehead.UpdatePart(kvp.Key, component);
            }
        }

        // Selects the matching part-type entry so the parts list and sliders follow the spinner
        // that was changed.
        m_partTypeManager.SelectEntry(index);
    }

    /// <summary>
    /// Returns to the details view. On cancel it discards bobblehead edits by reloading the saved
    /// config by name, falling back to TemplateBobblehead, and it closes an open color picker
    /// through its cancel path.
    /// </summary>
    public void OnFinishCustomizeBobblehead(bool wasCanceled)
    {
        if (m_statsContainer != null)
        {
            m_statsContainer.SetActive(true);
        }

        if (m_infoContainer != null)
        {
            m_infoContainer.SetActive(true);
        }

        if (m_partsContainer != null)
        {
            m_partsContainer.SetActive(false);
        }

        if (m_adjustmentsContainer != null)
        {
            m_adjustmentsContainer.SetActive(false);
        }

        if (m_customizeBobbleheadButtonContainer != null)
        {
            m_customizeBobbleheadButtonContainer.SetActive(true);
        }

        if (wasCanceled)
        {
            BobbleheadConfig config = DataManager.GetBobbleheadConfig(m_candidateInfo.m_configName);
            if (config == null)
            {
                config = DataManager.GetBobbleheadConfig("TemplateBobblehead");
            }
            m_bobblehead.Copy(config);
            m_bobbleheadObject.SetConfig(m_bobblehead);
            m_portraitBobblehead.SetConfig(m_bobblehead);
        }

        if (m_colorPicker != null && m_colorPicker.gameObject.activeSelf)
        {
            m_colorPicker.OnCancelPressed();
        }
    }

    /// <summary>
    /// The list index is cast to PartTypeMode. Eyes and mouth allow only left-right and up-down,
    /// the body allows no position or rotation, and other parts allow all six; the scale sliders
    /// and flip toggle are not changed here.
    /// </summary>
    public void OnPartTypeModePicked(int mode)
    {
        m_partType = (PartTypeMode)mode;

        if (m_partType == PartTypeMode.eyes || m_partType == PartTypeMode.mouth)
        {
            m_leftRightSlider.interactable = true;
            m_upDownSlider.interactable = true;
            m_inOutSlider.interactable = false;
            m_yawSlider.interactable = false;
            m_pitchSlider.interactable = false;
            m_rollSlider.interactable = false;
        }
        else if (m_partType == PartTypeMode.body)
        {
            m_leftRightSlider.interactable = false;
            m_upDownSlider.interactable = false;
            m_inOutSlider.interactable = false;
            m_yawSlider.interactable = false;
            m_pitchSlider.interactable = false;
            m_rollSlider.interactable = false;
        }
        else
        {
            m_leftRightSlider.interactable = true;
            m_upDownSlider.interactable = true;
            m_inOutSlider.interactable = true;
            m_yawSlider.interactable = true;
            m_pitchSlider.interactable = true;
            m_rollSlider.interactable = true;
        }

        UpdateSliders();
    }

    /// <summary>
    /// Rebuilds the parts list for m_partType, preselects the entry whose name matches the current
    /// component and refreshes the sliders.
    /// </summary>
    void FillPartsList()
    {
        BobbleheadComponentManifest manifest = DataManager.GetPartManifest();
        if (manifest != null && m_partsList != null)
        {
            m_partsList.ClearList();
            var parts = manifest.GetManifestForType(GetComponentType(m_partType));

            Dictionary<BobbleheadComponentType, BobbleheadComponent> partsSources = GetComponentsForType(m_partType);
            BobbleheadComponent componentSource = null;
            // For two-sided types, the first component returned stands in for the pair when
            // looking up the current part.
            foreach (KeyValuePair<BobbleheadComponentType, BobbleheadComponent> kvp in partsSources)
            {
                componentSource = kvp.Value;
                break;
            }

            int selectedIndex = 0;
            for (int partIndex = 0; partIndex < parts.Count; ++partIndex)
            {
                string part = parts[partIndex];
                if (part == componentSource.m_partname)
                {
                    selectedIndex = partIndex;
                }

                // Each entry's icon comes from the uiassets bundle, using the string in the
                // entry's m_userData as the path.
                m_partsList.AppendEntry(part, delegate (int index, GameObject entryObj)
                {
                    ListboxEntry entry = entryObj.GetComponent<ListboxEntry>();
                    string path = (string)entry.m_userData;
                    Sprite asset = AssetBundleManager.LoadAsset<Sprite>(path,  "uiassets");
                    Transform iconTransform = entryObj.transform.Find("PartIcon");
                    if (iconTransform != null)
                    {
                        Image icon = iconTransform.GetComponent<Image>();

                        if (icon != null)
                        {
                            icon.sprite = asset;
                        }
                    }
                });
            }

            // Selects without notification, so filling the list does not trigger OnEntrySelected.
            if (m_partsList.EntryCount() > selectedIndex)
            {
                m_partsList.SelectEntry(selectedIndex, false);
            }
            UpdateSliders();
        }
    }

    /// <summary>
    /// Same swap as OnPartSpinnerChange, but the new part name comes from the selected list entry's
    /// m_userData.
    /// </summary>
    void OnEntrySelected(int index)
    {
        GameObject entryObj = m_partsList.GetEntry(index);

        if (entryObj != null)
        {
            string selectedPart = (string)entryObj.GetComponent<ListboxEntry>()?.m_userData;
            Dictionary<BobbleheadComponentType, BobbleheadComponent> subparts = GetComponentsForType(m_partType);
            foreach (KeyValuePair<BobbleheadComponentType, BobbleheadComponent> kvp in subparts)
            {
                if (kvp.Value.m_partname != selectedPart)
                {
                    BobbleheadComponent component = new BobbleheadComponent();
                    component.Copy(kvp.Value);
                    component.m_partname = selectedPart;
                    m_bobblehead.m_isTemplate = false;
                    SetComponentByType(kvp.Key, component);
                    m_bobbleheadObject.UpdatePart(kvp.Key, component);
                    m_portraitBobblehead.UpdatePart(kvp.Key, component);
                }
            }
        }
        UpdateSliders();
    }

    /// <summary>
    /// Returns every component of the current type to neutral values: no offset, scale 1, no
    /// rotation, not flipped. The components are edited in place through the references
    /// GetComponentsForType returns, and m_isTemplate is left as it was.
    /// </summary>
    public void OnResetAdjustments()
    {
        foreach (KeyValuePair<BobbleheadComponentType, BobbleheadComponent> kvp in GetComponentsForType(m_partType))
        {
            BobbleheadComponent component = kvp.Value;
            component.m_flipped = 0;
            component.m_leftRight = component.m_upDown = component.m_inOut = 0;
            component.m_size = component.m_girth = component.m_height = 1;
            component.m_yaw = component.m_pitch = component.m_roll = 0;
            m_bobbleheadObject.UpdatePart(kvp.Key, kvp.Value);
            m_portraitBobblehead.UpdatePart(kvp.Key, kvp.Value);
        }
        UpdateSliders();
    }

    /// <summary>
    /// The sliders show the first component of the current type. For pairs, edits are then written
    /// to both sides by UpdateComponentValue and OnToggleFlipped.
    /// </summary>
    void UpdateSliders()
    {
        Dictionary<BobbleheadComponentType, BobbleheadComponent> subparts = GetComponentsForType(m_partType);
        BobbleheadComponent component = null;
        foreach (KeyValuePair<BobbleheadComponentType, BobbleheadComponent> kvp in subparts)
        {
            component = kvp.Value;
            break;
        }
        m_leftRightSlider.SetValueWithoutNotify(component.m_leftRight);
        m_upDownSlider.SetValueWithoutNotify(component.m_upDown);
        m_inOutSlider.SetValueWithoutNotify(component.m_inOut);
        m_girthSlider.SetValueWithoutNotify(component.m_girth);
        m_heightSlider.SetValueWithoutNotify(component.m_height);
        m_sizeSlider.SetValueWithoutNotify(component.m_size);
        m_yawSlider.SetValueWithoutNotify(component.m_yaw);
        m_pitchSlider.SetValueWithoutNotify(component.m_pitch);
        m_rollSlider.SetValueWithoutNotify(component.m_roll);
        m_flippedToggle.SetIsOnWithoutNotify(component.m_flipped > 0);
    }

    /// <summary>
    /// Each slider handler supplies a setter for one field. UpdateComponentValue writes the slider
    /// value to every component of the current type, so moving left-right with eyes selected gives
    /// both eyes the same value.
    /// </summary>
    public void OnSliderLeftRight()
    {
        UpdateComponentValue(m_leftRightSlider, (component, val) => component.m_leftRight = val);
    }

    public void OnSliderUpDown()
    {
        UpdateComponentValue(m_upDownSlider, (component, val) => component.m_upDown = val);
    }

    public void OnSliderInOut()
    {
        UpdateComponentValue(m_inOutSlider, (component, val) => component.m_inOut = val);
    }

    public void OnSliderGirth()
    {
        UpdateComponentValue(m_girthSlider, (component, val) => component.m_girth = val);
    }

    public void OnSliderHeight()
    {
        UpdateComponentValue(m_heightSlider, (component, val) => component.m_height = val);
    }

    public void OnSliderSize()
    {
        UpdateComponentValue(m_sizeSlider, (component, val) => component.m_size = val);
    }

    public void OnSliderYaw()
    {
        UpdateComponentValue(m_yawSlider, (component, val) => component.m_yaw = val);
    }

    public void OnSliderPitch()
    {
        UpdateComponentValue(m_pitchSlider, (component, val) => component.m_pitch = val);
    }

    public void OnSliderRoll()
    {
        UpdateComponentValue(m_rollSlider, (component, val) => component.m_roll = val);
    }

    /// <summary>
    /// Writes 1 or 0 to each component of the current type and clears m_isTemplate, so a later
    /// gender toggle keeps the edited look.
    /// </summary>
    public void OnToggleFlipped()
    {
        Dictionary<BobbleheadComponentType, BobbleheadComponent> subparts = GetComponentsForType(m_partType);
        foreach (KeyValuePair<BobbleheadComponentType, BobbleheadComponent> kvp in subparts)
        {
            kvp.Value.m_flipped = m_flippedToggle.isOn ? 1 : 0;
            m_bobblehead.m_isTemplate = false;
            m_bobbleheadObject.UpdatePart(kvp.Key, kvp.Value);
            m_portraitBobblehead.UpdatePart(kvp.Key, kvp.Value);
        }
    }

    /// <summary>
    /// Edits the config's components in place through the references from GetComponentsForType. It
    /// then sends each one to both models and clears m_isTemplate.
    /// </summary>
    void UpdateComponentValue(Slider slider, UpdateValueDelegate callback)
    {
        float val = slider.value;
        Dictionary<BobbleheadComponentType, BobbleheadComponent> subparts = GetComponentsForType(m_partType);
        foreach (KeyValuePair<BobbleheadComponentType, BobbleheadComponent> kvp in subparts)
        {
            callback(kvp.Value, val);
            m_bobblehead.m_isTemplate = false;
            m_bobbleheadObject.UpdatePart(kvp.Key, kvp.Value);
            m_portraitBobblehead.UpdatePart(kvp.Key, kvp.Value);
        }
    }

    delegate void UpdateValueDelegate(BobbleheadComponent component, float value);

    /// <summary>
    /// Opens the picker for one color slot. Skin uses m_skinTones as its palette, and other slots
    /// use the default. The current texture is saved for a cancel, and the adjustments panel is
    /// hidden while picking.
    /// </summary>
    public void OnOpenColorPicker(int colorIndex)
    {
        BobbleheadColorID colorID = (BobbleheadColorID)colorIndex;
        BobbleheadMaterial mat = BobbleheadHelper.GetMaterial(m_bobblehead, colorID);

        Color color = mat.ToColor();
        List<Color> altColorPalette = null;
        if(colorID == BobbleheadColorID.Skin)
        {
            altColorPalette = m_skinTones;
        }

        m_lastSelectedTexture = mat.m_texture;
        m_colorPicker.Show(color, colorID, altColorPalette);
        
        int selectedIndex = 0;
        // Selects the texture entry whose path equals the material's texture. Returning false
        // stops the walk at the match, and index 0, the empty entry, is used when nothing matches.
        m_textureManager.IterateEntries((int index, GameObject entryObj) =>
        {
            ListboxEntry entry = entryObj?.GetComponent<ListboxEntry>();
            if(entry != null && string.Compare((string)entry.m_userData, mat.m_texture) == 0)
            {
                selectedIndex = index;
                return false;
            }
            return true;
        });
        m_textureManager.SelectEntry(selectedIndex, false);

        m_adjustmentsContainer.SetActive(false);
    }
    
    /// <summary>
    /// Applies the color the picker hands back as if confirmed. It then restores the texture saved
    /// when the picker opened, on both models and on the swatch sprite.
    /// </summary>
    public void OnColorPickCanceled(Color color, object userData)
    {
        //just trigger the final pick to set the current color, then restore the old texture!
        OnColorFinalPick(color, userData);

        BobbleheadColorID colorID = (BobbleheadColorID)userData;

        m_bobbleheadObject.UpdateTexture(colorID, m_lastSelectedTexture);
        m_portraitBobblehead.UpdateTexture(colorID, m_lastSelectedTexture);
        if ((int)colorID < m_partColors.Length)
        {
            Texture2D texAsset = AssetBundleManager.LoadAsset<Texture2D>(m_lastSelectedTexture, "bobbleheadpart");

            Sprite img = null;
            if (texAsset != null)
            {
                img = Sprite.Create(texAsset, new Rect(0, 0, texAsset.width, texAsset.height), Vector2.one / 2);
            }

            Image[] images = m_partColors[(int)colorID].GetComponentsInChildren<Image>();
            foreach (Image image in images)
            {
                image.sprite = img;
            }
        }
    }
    
    /// <summary>
    /// Shows the adjustments panel again only while the bobblehead view is open, because
    /// OnOpenColorPicker hid it.
    /// </summary>
    public void OnColorFinalPick(Color color, object userData)
    {
        OnColorPicked(color, userData);

        if (m_partsContainer.activeSelf)
        {
            m_adjustmentsContainer.SetActive(true);
        }
    }

    /// <summary>
    /// Live update for both models and the swatch tint. The index check keeps color IDs beyond
    /// m_partColors from indexing past its end.
    /// </summary>
    public void OnColorPicked(Color color, object userData)
    {
        BobbleheadColorID colorID = (BobbleheadColorID)userData;
        m_bobbleheadObject.UpdateColor(colorID, color);
        m_portraitBobblehead.UpdateColor(colorID, color);
        if((int)colorID < m_partColors.Length)
        {
            Image[] images = m_partColors[(int)colorID].GetComponentsInChildren<Image>();
            foreach (Image image in images)
            {
                image.color = color;
            }
        }
    }

    /// <summary>
    /// The list starts with an empty entry, which OnOpenColorPicker falls back to. It then lists
    /// each manifest texture path that loads from the bobbleheadpart bundle, and each entry draws
    /// its preview from the path in its m_userData.
    /// </summary>
    void FillTextureList()
    {
        if(m_textureManager != null)
        {
            m_textureManager.ClearList();
            //add an empty first position
            m_textureManager.AppendEntry("", (int index, GameObject entryObj) => {
                if (entryObj != null)
                {
                    entryObj.SetActive(true);
                }
            });
            var texture_paths = DataManager.GetPartManifest()?.GetManifestForType(BobbleheadComponentType.Texture);
            foreach (string path in texture_paths)
            {
                Texture asset = AssetBundleManager.LoadAsset<Texture>(path, "bobbleheadpart");
                if(asset != null)
                {
                    m_textureManager.AppendEntry(path, (int index, GameObject entryObj) =>
                    {
                        RawImage image = entryObj?.GetComponentInChildren<RawImage>();
                        ListboxEntry entry = entryObj?.GetComponent<ListboxEntry>();
                        if (image != null && entry != null)
                        {
                            entryObj.SetActive(true);
                            string userPath = (string)entry.m_userData;
                            image.texture = AssetBundleManager.LoadAsset<Texture>(userPath, "bobbleheadpart");
                        }
                    });
                }
            }
        }
    }

    /// <summary>
    /// Applies the chosen texture path to the slot stored in the picker's m_userData on both
    /// models, and sets the swatch sprite, or no sprite if the texture does not load as a
    /// Texture2D.
    /// </summary>
    public void OnTexturePicked(int index)
    {
        if(m_textureManager != null)
        {
            ListboxEntry entry = m_textureManager.GetEntry(index)?.GetComponent<ListboxEntry>();
            if(entry != null)
            {
                string texture = (string)entry.m_userData;

                BobbleheadColorID colorID = (BobbleheadColorID)m_colorPicker.m_userData;
                m_bobbleheadObject.UpdateTexture(colorID, texture);
                m_portraitBobblehead.UpdateTexture(colorID, texture);

                if ((int)colorID < m_partColors.Length)
                {
                    Texture2D texAsset = AssetBundleManager.LoadAsset<Texture2D>(texture, "bobbleheadpart");

                    Sprite img = null;
                    if (texAsset != null)
                    {
                        img = Sprite.Create(texAsset, new Rect(0, 0, texAsset.width, texAsset.height), Vector2.one / 2);
                    }

                    Image[] images = m_partColors[(int)colorID].GetComponentsInChildren<Image>();
                    foreach (Image image in images)
                    {
                        image.sprite = img;
                    }
                }

                // After a texture change, the picker's color is reset to white.
                m_colorPicker.SetColor(Color.white, true);
            }
        }
    }

    /// <summary>
    /// Press-and-hold buttons set a direction that Update applies every frame until the matching
    /// stop handler zeroes it.
    /// </summary>
    public void OnRotateLeft()
    {
        m_rotationDirection = CAM_SPEED;
    }

    public void OnRotateRight()
    {
        m_rotationDirection = -CAM_SPEED;
    }

    public void OnStopRotate()
    {
        m_rotationDirection = 0;
    }

    public void OnZoomIn()
    {
        m_zoomDirection = CAM_SPEED;
    }

    public void OnZoomOut()
    {
        m_zoomDirection = -CAM_SPEED;
    }

    public void OnStopZoom()
    {
        m_zoomDirection = 0;
    }

    public void OnMoveUp()
    {
        m_heightDirection = CAM_SPEED;
    }

    public void OnMoveDown()
    {
        m_heightDirection = -CAM_SPEED;
    }

    public void OnStopMove()
    {
        m_heightDirection = 0;
    }

    /// <summary>
    /// Moves the preview camera each frame while a direction is held. Rotation turns
    /// m_cameraViewTarget around y, height and zoom move m_cameraView locally within limits, and
    /// zooming also refocuses the depth of field.
    /// </summary>
    private void Update()
    {
        if(m_cameraViewTarget != null)
        {
            // Rotation
            if (m_rotationDirection != 0)
            {
                Vector3 euler = m_cameraViewTarget.localEulerAngles;
                // Degrees per frame are speed times deltaTime times direction. For example, 20 ×
                // 0.02 × 3 = 1.2.
                euler.y += m_cameraRotateSpeed * Time.deltaTime * m_rotationDirection;
                m_cameraViewTarget.localEulerAngles = euler;
            }

            // Height
            if(m_heightDirection != 0)
            {
                float height = m_cameraView.localPosition.y;

                // The fraction t sets how far the height limits blend toward the Zoomed values.
                // Lerp clamps t to 0..1, so with min height 0 and min zoomed 1 at t 0.5 the floor
                // is 0.5.
                float t = m_cameraView.localPosition.z / m_cameraMaxZoomDistance;
                height += Time.deltaTime * m_heightDirection * m_cameraRiseSpeed;
                height = Mathf.Clamp(height, Mathf.Lerp(m_cameraMinHeight, m_cameraMinHeightZoomed, t), Mathf.Lerp(m_cameraMaxHeight, m_cameraMaxHeightZoomed, t));
                m_cameraView.localPosition = new Vector3(m_cameraView.localPosition.x, height, m_cameraView.localPosition.z);
            }

            // Zoom
            if(m_zoomDirection != 0)
            {
                float zoomDistance = m_cameraView.localPosition.z;

                // After clamping the distance, the height is clamped again with the new t, so
                // zooming cannot leave the camera outside the height band for its new distance.
                zoomDistance = Mathf.Clamp(zoomDistance + (m_cameraZoomSpeed * Time.deltaTime * m_zoomDirection), m_cameraMinZoomDistance, m_cameraMaxZoomDistance);
                float t = (zoomDistance / m_cameraMaxZoomDistance);      
                
                float height = Mathf.Clamp(m_cameraView.localPosition.y, Mathf.Lerp(m_cameraMinHeight, m_cameraMinHeightZoomed, t), Mathf.Lerp(m_cameraMaxHeight, m_cameraMaxHeightZoomed, t));

                m_cameraView.localPosition = new Vector3(m_cameraView.localPosition.x, height, zoomDistance);

                // Focus uses only the horizontal distance between camera and target, because y is
                // zeroed, and is applied only when the volume has an active depth-of-field
                // setting.
                Vector3 distance = m_cameraView.position - m_cameraViewTarget.position;
                distance.y = 0;

                // Post processing
                if (m_processVolume != null)
                {
                    DepthOfField setting = m_processVolume.profile.GetSetting<DepthOfField>();
                    if(setting != null && setting.active)
                    {
                        setting.focusDistance.value = distance.magnitude;
                        setting.focalLength.value = distance.magnitude * m_cameraProcessFocalLengthMult;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Maps an editor part type to one component type for manifest lookups. Two-sided types map to
    /// their right side, and unknown values map to Body.
    /// </summary>
    BobbleheadComponentType GetComponentType(PartTypeMode mode)
    {
        switch (mode)
        {
            case PartTypeMode.body:
                return BobbleheadComponentType.Body;
            case PartTypeMode.head:
                return BobbleheadComponentType.Head;
            case PartTypeMode.hair:
                return BobbleheadComponentType.HairStyle;
            case PartTypeMode.hat:
                return BobbleheadComponentType.Hat;
            case PartTypeMode.facialHair:
                return BobbleheadComponentType.FacialHair;
            case PartTypeMode.mouth:
                return BobbleheadComponentType.Mouth;
            case PartTypeMode.nose:
                return BobbleheadComponentType.Nose;
            case PartTypeMode.eyes:
                return BobbleheadComponentType.EyeRight;
            case PartTypeMode.glasses:
                return BobbleheadComponentType.Glasses;
            case PartTypeMode.eyebrows:
                return BobbleheadComponentType.EyeBrowRight;
            case PartTypeMode.ears:
                return BobbleheadComponentType.EarRight;
            case PartTypeMode.prop:
                return BobbleheadComponentType.Prop;
            default:
                return BobbleheadComponentType.Body;
        }
    }

    /// <summary>
    /// Returns a new dictionary on each call. Eyes, eyebrows and ears give two entries and other
    /// types give one. The values are the config's own component objects, so changing them changes
    /// m_bobblehead directly.
    /// </summary>
    Dictionary<BobbleheadComponentType, BobbleheadComponent> GetComponentsForType(PartTypeMode mode)
    {
        Dictionary<BobbleheadComponentType, BobbleheadComponent> result = new Dictionary<BobbleheadComponentType, BobbleheadComponent>();
        switch (mode)
        {
            case PartTypeMode.body:
                result.Add(BobbleheadComponentType.Body, m_bobblehead.m_body);
                break;
            case PartTypeMode.head:
                result.Add(BobbleheadComponentType.Head, m_bobblehead.m_head);
                break;
            case PartTypeMode.hair:
                result.Add(BobbleheadComponentType.HairStyle, m_bobblehead.m_hairStyle);
                break;
            case PartTypeMode.hat:
                result.Add(BobbleheadComponentType.Hat, m_bobblehead.m_hat);
                break;
            case PartTypeMode.facialHair:
                result.Add(BobbleheadComponentType.FacialHair, m_bobblehead.m_facialHair);
                break;
            case PartTypeMode.mouth:
                result.Add(BobbleheadComponentType.Mouth, m_bobblehead.m_mouth);
                break;
            case PartTypeMode.nose:
                result.Add(BobbleheadComponentType.Nose, m_bobblehead.m_nose);
                break;
            case PartTypeMode.eyes:
                result.Add(BobbleheadComponentType.EyeLeft, m_bobblehead.m_eyeLeft);
                result.Add(BobbleheadComponentType.EyeRight, m_bobblehead.m_eyeRight);
                break;
            case PartTypeMode.glasses:
                result.Add(BobbleheadComponentType.Glasses, m_bobblehead.m_glasses);
                break;
            case PartTypeMode.eyebrows:
                result.Add(BobbleheadComponentType.EyeBrowLeft, m_bobblehead.m_eyeBrowLeft);
                result.Add(BobbleheadComponentType.EyeBrowRight, m_bobblehead.m_eyeBrowRight);
                break;
            case PartTypeMode.ears:
                result.Add(BobbleheadComponentType.EarLeft, m_bobblehead.m_earLeft);
                result.Add(BobbleheadComponentType.EarRight, m_bobblehead.m_earRight);
                break;
            case PartTypeMode.prop:
                result.Add(BobbleheadComponentType.Prop, m_bobblehead.m_prop);
                break;
        }
        return result;
    }

    /// <summary>
    /// Replaces the config's reference for one component type. Types not listed here leave the
    /// config unchanged.
    /// </summary>
    void SetComponentByType(BobbleheadComponentType type, BobbleheadComponent component)
    {
        switch (type)
        {
            case BobbleheadComponentType.Body:
                m_bobblehead.m_body = component;
                break;
            case BobbleheadComponentType.Head:
                m_bobblehead.m_head = component;
                break;
            case BobbleheadComponentType.HairStyle:
                m_bobblehead.m_hairStyle = component;
                break;
            case BobbleheadComponentType.Hat:
                m_bobblehead.m_hat = component;
                break;
            case BobbleheadComponentType.FacialHair:
                m_bobblehead.m_facialHair = component;
                break;
            case BobbleheadComponentType.Mouth:
                m_bobblehead.m_mouth = component;
                break;
            case BobbleheadComponentType.Nose:
                m_bobblehead.m_nose = component;
                break;
            case BobbleheadComponentType.EyeLeft:
                m_bobblehead.m_eyeLeft = component;
                break;
            case BobbleheadComponentType.EyeRight:
                m_bobblehead.m_eyeRight = component;
                break;
            case BobbleheadComponentType.Glasses:
                m_bobblehead.m_glasses = component;
                break;
            case BobbleheadComponentType.EyeBrowLeft:
                m_bobblehead.m_eyeBrowLeft = component;
                break;
            case BobbleheadComponentType.EyeBrowRight:
                m_bobblehead.m_eyeBrowRight = component;
                break;
            case BobbleheadComponentType.EarLeft:
                m_bobblehead.m_earLeft = component;
                break;
            case BobbleheadComponentType.EarRight:
                m_bobblehead.m_earRight = component;
                break;
            case BobbleheadComponentType.Prop:
                m_bobblehead.m_prop = component;
                break;
        }
    }

    /// <summary>
    /// Parallel lists built in Awake and kept in the same sorted order as the ideology dropdown.
    /// </summary>
    private List<IdeologyTree> m_ideologyOptions = new List<IdeologyTree>();
    private List<string> m_ideologyNames = new List<string>();
    private List<string> m_ideologyInternalNames = new List<string>();
    public List<Toggle> m_partTypeToggles = new List<Toggle>();
    /// <summary>
    /// Multiplier used as the held direction. It multiplies each camera speed by 3 in Update.
    /// </summary>
    private int CAM_SPEED = 3;
}
