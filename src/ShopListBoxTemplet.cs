/*
 * Fills one list box from a data object and wires its buttons, using NGUI sprites, labels,
 * localizers and button click lists. A caller passes SetInfo a template kind, one of the nested
 * info classes and arrays of button actions. SetInfo removes the actions it attached on its
 * previous call, stores and attaches the new ones, then calls PushInfo. PushInfo writes the info's
 * strings into widgets found by fixed child paths such as frame1/img and frame2/text, and it picks
 * its branch from the type field, not from the SetInfo argument. The static CheckUnlock toggles a
 * lock overlay on a NORMAL box using the norInfo left by an earlier SetInfo, while Awake ties an
 * outside renewal event to the last stored frame2 action and runs a one-shot callback set before
 * it.
 */
using System;
using UnityEngine;

public class ShopListBoxTemplet : MonoBehaviour {

    /// <summary>
    /// Each kind except END pairs with one nested info class below. END has no case in SetInfo, and
    /// PushInfo's default case renders nothing for it.
    /// </summary>
    public enum TempletType { NORMAL, ADVER, SPECIAL1, SPECIAL2, INVEN, SHOP, END };

    /// <summary>
    /// Holds the actions last attached to frame2's button. They are kept so the next SetInfo can
    /// remove them, and so the renewal handler in Awake can run the final entry.
    /// </summary>
    EventDelegate[] btnFuncs1 = null;
    /// <summary>
    /// Holds the actions last attached to frame3's button. They are attached only for SPECIAL1 and
    /// are removed on the next SetInfo.
    /// </summary>
    EventDelegate[] btnFuncs2 = null;
    /// <summary>
    /// One-shot callback that Awake runs and then clears. While it is set, SetInitCallFuc refuses
    /// to replace it.
    /// </summary>
    Action initCallFuc = null;
    public bool buttonEventExecute = false;

    /// <summary>
    /// Selects the PushInfo branch. SetInfo never writes this field, so it is set from outside, for
    /// example as a serialized value. It must match the _type passed to SetInfo, or PushInfo reads
    /// an info field that SetInfo did not fill.
    /// </summary>
    public TempletType type = TempletType.NORMAL;

    /// <summary>
    /// Lock overlay toggled by CheckUnlock. For NORMAL boxes, PushInfo fills its explain1 and
    /// explain2 children when the overlay is present.
    /// </summary>
    public GameObject unLock;

    /// <summary>
    /// PushInfo reads only the field that matches type. SetInfo assigns just the one for _type, so
    /// the others keep whatever an earlier call left in them.
    /// </summary>
    public NormalInfo norInfo;
    public AdverInfo adverInfo;
    public Special1 speci1Info;
    public Special2 speci2Info;
    public Inventory invenInfo;
    public Shop shopInfo;

    /// <summary>
    /// Empty common base that lets SetInfo take any info through one parameter. SetInfo recovers
    /// the concrete class with as, which yields null when the object is of another class.
    /// </summary>
    public class baseShopTempletInfo { }

    /// <summary>
    /// Data for a NORMAL box: frame1's icon and title key, up to three explain icon and text pairs,
    /// frame2's icon and caption, and the strings used while the box is locked. A null string makes
    /// PushInfo disable that widget instead of leaving it as it was.
    /// </summary>
    public class NormalInfo : baseShopTempletInfo
    {
        public string frame1IconImg;
        public string frame1Title;
        public string frame2IconImg;
        public string frame2Title;
        public string explain1Img;
        public string explain1Text;
        public string explain2Img;
        public string explain2Text;
        public string explain3Img;
        public string explain3Text;

        public string unLockExplain1;
        public string unLockExplain2;
        public string unLockframe2IconImg;

        /// <summary>
        /// Leaves every string null, so PushInfo would disable each NORMAL widget it finds.
        /// </summary>
        public NormalInfo() { }

        /// <summary>
        /// Builds a new object holding the ten frame and explain strings of _ori.
        /// </summary>
        public NormalInfo(NormalInfo _ori)
        {
            this.frame1IconImg = _ori.frame1IconImg;
            this.frame1Title = _ori.frame1Title;
            this.frame2IconImg = _ori.frame2IconImg;
            this.frame2Title = _ori.frame2Title;
            this.explain1Img = _ori.explain1Img;
            this.explain1Text = _ori.explain1Text;
            this.explain2Img = _ori.explain2Img;
            this.explain2Text = _ori.explain2Text;
            this.explain3Img = _ori.explain3Img;
            this.explain3Text = _ori.explain3Text;
        }

        /// <summary>
        /// Assigns every field from the matching argument. Pass null for any widget the box should
        /// hide.
        /// </summary>
        public NormalInfo(
            string _frame1conImg, string _frame1Title, string _frame2conImg, string _frame2Title,
            string _explain1Img, string _explain1Text, string _explain2Img, string _explain2Text,
            string _explain3Img, string _explain3Text,
            string _unLockExplain1, string _unLockExplain2, string _unLockframe2IconImg)
        {
            this.frame1IconImg = _frame1conImg;
            this.frame1Title = _frame1Title;
            this.frame2IconImg = _frame2conImg;
            this.frame2Title = _frame2Title;
            this.explain1Img = _explain1Img;
            this.explain1Text = _explain1Text;
            this.explain2Img = _explain2Img;
            this.explain2Text = _explain2Text;
            this.explain3Img = _explain3Img;
            this.explain3Text = _explain3Text;

            this.unLockExplain1 = _unLockExplain1;
            this.unLockExplain2 = _unLockExplain2;
            this.unLockframe2IconImg = _unLockframe2IconImg;
        }
    }

    /// <summary>
    /// Data for an ADVER box: only frame1's icon and title key. A null string leaves that widget
    /// unchanged.
    /// </summary>
    public class AdverInfo : baseShopTempletInfo
    {
        public string frame1IconImg;
        public string frame1Title;

        public AdverInfo(string _frame1IconImg, string _frame1Title)
        {
            this.frame1IconImg = _frame1IconImg;
            this.frame1Title = _frame1Title;
        }
    } 
    /// <summary>
    /// Data for a SPECIAL1 box, which has frame1 plus two buttons, frame2 and frame3. frame1Tile
    /// and explain1Text are used as localization keys, and the frame2 and frame3 strings are used
    /// as plain label text.
    /// </summary>
    public class Special1 : baseShopTempletInfo
    {
        public string frame1IconImg;
        public string frame1Tile;
        public string explain1Text;
        public string frame2IconImg;
        public string frame2Text;
        public string frame3IconImg;
        public string frame3Text;

        public Special1(string _frame1IconImg, string _frame1Title, string _explain1Text,
            string _frame2IconImg, string _frame2Text, string _frame3IconImg, string _frame3Text)
        {
            this.frame1IconImg = _frame1IconImg;
            this.frame1Tile = _frame1Title;
            this.explain1Text = _explain1Text;

            this.frame2IconImg = _frame2IconImg;
            this.frame2Text = _frame2Text;

            this.frame3IconImg = _frame3IconImg;
            this.frame3Text = _frame3Text;
        }

    }
    /// <summary>
    /// Data for a SPECIAL2 box. PushInfo sends frame1Title to the localization key of the
    /// frame1/text child.
    /// </summary>
    public class Special2 : baseShopTempletInfo
    {
        public string frame1IconImg;
        public string frame1Title;
        public string frame2IconImg;
        public string frame2Text;

        public Special2(string _frame1IconImg, string _frame1Title,string _frame2IconImg, string _frame2Text)
        {
            this.frame1IconImg = _frame1IconImg;
            this.frame1Title = _frame1Title;
            this.frame2IconImg = _frame2IconImg;
            this.frame2Text = _frame2Text;
        }
    }
    /// <summary>
    /// Data for an INVEN box: frame1's icon, its title key and its text key. SetInfo attaches no
    /// button actions for this kind.
    /// </summary>
    public class Inventory : baseShopTempletInfo
    {
        public string frame1IconImg;
        public string frame1Tile;
        public string explain1Text;

        public Inventory(string _frame1IconImg, string _frame1Title, string _explain1Text)
        {
            this.frame1IconImg = _frame1IconImg;
            this.frame1Tile = _frame1Title;
            this.explain1Text = _explain1Text;
        }
    }
    /// <summary>
    /// Data for a SHOP box. When frameGold is true, PushInfo swaps the backgrounds of frame1 and
    /// frame2 to fixed gold sprites; when it is false, the current backgrounds stay.
    /// </summary>
    public class Shop : baseShopTempletInfo
    {
        public string frame1IconImg;
        public string frame1Title;
        public string explain1Text;
        public string frame2IconImg;
        public string frame2Text;

        public bool frameGold;

        public Shop(string _frame1IconImg, string _frame1Title, string _explain1Text,
            string _frame2IconImg, string _frame2Text, bool _frameGold)
        {
            this.frame1IconImg = _frame1IconImg;
            this.frame1Title = _frame1Title;
            this.explain1Text = _explain1Text;

            this.frame2IconImg = _frame2IconImg;
            this.frame2Text = _frame2Text;

            this.frameGold = _frameGold;
        }
    }


    /// <summary>
    /// Stores a callback for Awake to run once. A second call while one is pending logs a warning
    /// and keeps the first. A callback stored after Awake has run is held but is not called by
    /// anything shown here.
    /// </summary>
    public void SetInitCallFuc(Action _initCallFuc)
    {
        if (initCallFuc != null)
        {
            Debug.LogWarning("already exist initCallFuc");
            return;
        }
        initCallFuc = _initCallFuc;
    }

    /// <summary>
    /// Subscribes to the outside renewalShopInfo event so that each renewal reruns the box's last
    /// frame2 action, and then runs any pending init callback.
    /// </summary>
    void Awake()
    {
        uiReact.renewalShopInfo += () =>
        {
            // btnFuncs1 is read when the event fires, not when the handler is added, so it runs
            // the actions of the latest SetInfo. A non-null array needs at least one entry here,
            // since Length - 1 is -1 for an empty one.
            if(btnFuncs1 != null)
            {
                // Only the final entry runs. With _callFuncs1 = {A, B}, a click on frame2 runs A
                // then B, but a renewal runs B alone, so the array's order matters.
                btnFuncs1[btnFuncs1.Length - 1].Execute();
            }
        };

        if (initCallFuc != null)
        {
            initCallFuc();
            // Cleared after running so that a later SetInitCallFuc is accepted instead of being
            // warned about.
            initCallFuc = null;
        }
    }

    /// <summary>
    /// Shows or hides the lock overlay of a NORMAL box and swaps its frame2 icon; _isUnLock true
    /// means open. It needs norInfo from an earlier NORMAL SetInfo, and it needs frame1 and frame2
    /// children, because those are looked up without a null check.
    /// </summary>
    public static void CheckUnlock(ShopListBoxTemplet _box, bool _isUnLock, int _unLockStage)
    {
        // Unity's bool conversion treats a missing or destroyed object as false. Without the
        // overlay, nothing else in the box is changed.
        if(!_box.unLock)
        {
            Debug.LogWarning("No unLock object");
            return;
        }

        // The overlay is active exactly while the box is locked, the opposite of the children
        // below.
        _box.unLock.SetActive(!_isUnLock);

        // 잠금 기능이 들어간 항목에 대해 자식들을 비활성화
        if (_box.transform.Find("frame1").Find("title"))
        {
            _box.transform.Find("frame1").Find("title").gameObject.SetActive(_isUnLock);
        }
        if (_box.transform.Find("frame1").Find("explain1"))
        {
            _box.transform.Find("frame1").Find("explain1").gameObject.SetActive(_isUnLock);
        }
        if (_box.transform.Find("frame1").Find("explain2"))
        {
            _box.transform.Find("frame1").Find("explain2").gameObject.SetActive(_isUnLock);
        }
        if (_box.transform.Find("frame1").Find("explain3"))
        {
            _box.transform.Find("frame1").Find("explain3").gameObject.SetActive(_isUnLock);
        }

        // While locked, the box shows progress toward the unlock stage and the locked frame2 icon.
        if (!_isUnLock)
        {
            if ( _box.unLock.transform.Find("frame1Icon") && _box.unLock.transform.Find("frame1Icon").GetComponentInChildren<UILabel>())
            {
                // Both numbers are lowered by one, so a reachStage of 5 and an _unLockStage of 11
                // display as "4 / 10". D prints them as plain integers.
                _box.unLock.transform.Find("frame1Icon").GetComponentInChildren<UILabel>().text = 
                    string.Format("{0:D} / {1:D}", gameData.userData.reachStage - 1, _unLockStage - 1);
            }

            if(_box.transform.Find("frame2").Find("img"))
            {
                // The open branch below puts frame2IconImg back, so repeated calls can flip a box
                // either way.
                _box.transform.Find("frame2").Find("img").GetComponent<UISprite>().spriteName = _box.norInfo.unLockframe2IconImg;
            }
            
        }
        else
        {
            if (_box.transform.Find("frame2").Find("img"))
            {
                _box.transform.Find("frame2").Find("img").GetComponent<UISprite>().spriteName = _box.norInfo.frame2IconImg;
            }
        } 
    }

    /// <summary>
    /// Binds a data object and button actions to this box, renders it, and returns the box so calls
    /// can chain. _listBoxInfo must be the info class for _type, or the as cast stores null and the
    /// matching PushInfo branch fails when it reads the strings. _callFuncs2 is attached only for
    /// SPECIAL1.
    /// </summary>
    public ShopListBoxTemplet SetInfo(TempletType _type, baseShopTempletInfo _listBoxInfo, EventDelegate[] _callFuncs1, EventDelegate[] _callFuncs2 = null)
    {
        // A reused box first drops the actions its last SetInfo attached, so a click runs each once.
        if (btnFuncs1 != null && this.transform.Find("frame2") && this.transform.Find("frame2").GetComponent<UIButton>())
            for (int i = 0; i < btnFuncs1.Length; i++) this.transform.Find("frame2").GetComponent<UIButton>().onClick.Remove(btnFuncs1[i]);
        // frame3 gets the same removal for actions attached by a previous SPECIAL1 call.
        if (btnFuncs2 != null && this.transform.Find("frame3") && this.transform.Find("frame3").GetComponent<UIButton>())
            for (int i = 0; i < btnFuncs2.Length; i++) this.transform.Find("frame3").GetComponent<UIButton>().onClick.Remove(btnFuncs2[i]);

        // The arrays are stored before the switch, so the case bodies, the next removal and the
        // renewal handler all see the new ones. This also holds for SPECIAL2, INVEN and END, which
        // attach nothing.
        this.btnFuncs1 = _callFuncs1;
        this.btnFuncs2 = _callFuncs2;

        switch (_type)
        {
            case TempletType.NORMAL:

                // Only this case sets norInfo, and CheckUnlock depends on it.
                norInfo = _listBoxInfo as NormalInfo;

                // frame2 itself is found without a check here, so NORMAL, ADVER, SPECIAL1 and SHOP
                // boxes need a frame2 child.
                if (this.transform.Find("frame2").GetComponent<UIButton>() && btnFuncs1 != null)
                {
                    for (int i = 0; i < btnFuncs1.Length; i++)
                    {
                        // onClick.Add appends; the actions of an earlier SetInfo were removed
                        // above.
                        this.transform.Find("frame2").GetComponent<UIButton>().onClick.Add(btnFuncs1[i]);
                    }
                }

                break;

            case TempletType.ADVER:
                // ADVER wires frame2 the same way NORMAL does.
                adverInfo = _listBoxInfo as AdverInfo;

                if (this.transform.Find("frame2").GetComponent<UIButton>() && btnFuncs1 != null)
                {
                    for (int i = 0; i < btnFuncs1.Length; i++)
                    {
                        this.transform.Find("frame2").GetComponent<UIButton>().onClick.Add(btnFuncs1[i]);
                    }
                }

                break;

            case TempletType.SPECIAL1:

                speci1Info = _listBoxInfo as Special1;

                if (this.transform.Find("frame2").GetComponent<UIButton>() && btnFuncs1 != null)
                {
                    for (int i = 0; i < btnFuncs1.Length; i++)
                    {
                        this.transform.Find("frame2").GetComponent<UIButton>().onClick.Add(btnFuncs1[i]);
                    }
                }

                // SPECIAL1 is the only kind that also wires the second array, to frame3.
                if (this.transform.Find("frame3").GetComponent<UIButton>() && btnFuncs2 != null)
                {
                    for(int i = 0; i < btnFuncs2.Length; i++)
                    {
                        this.transform.Find("frame3").GetComponent<UIButton>().onClick.Add(btnFuncs2[i]);
                    }
                }

                break;

            // SPECIAL2 and INVEN only store their info; no actions are added to their buttons
            // here.
            case TempletType.SPECIAL2:
                speci2Info = _listBoxInfo as Special2;
                break;

            case TempletType.INVEN:
                invenInfo = _listBoxInfo as Inventory;
                break;

            case TempletType.SHOP:
                shopInfo = _listBoxInfo as Shop;

                if (this.transform.Find("frame2").GetComponent<UIButton>() && btnFuncs1 != null)
                {
                    for (int i = 0; i < btnFuncs1.Length; i++)
                    {
                        this.transform.Find("frame2").GetComponent<UIButton>().onClick.Add(btnFuncs1[i]);
                    }
                }

                break;
        }

        // Renders with the branch chosen by the type field, after the new info has been stored.
        this.PushInfo();

        return this;
    }

    /// <summary>
    /// Writes the stored info into child widgets for the current type. In the NORMAL branch a null
    /// string disables its widget, while in the other branches a null string leaves the widget as
    /// it was. Children are found by fixed paths, and most of those lookups assume the path exists.
    /// </summary>
    private void PushInfo()
    {
        switch (this.type)
        {
            case TempletType.NORMAL:

                // The component test uses Unity's bool conversion, but the Find calls before it
                // are not checked, so frame1/img must exist.
                if (this.transform.Find("frame1").Find("img").GetComponent<UISprite>())
                {
                    if (norInfo.frame1IconImg != null)
                    {
                        this.transform.Find("frame1").Find("img").GetComponent<UISprite>().spriteName = norInfo.frame1IconImg;
                    }
                    else
                    {
                        this.transform.Find("frame1").Find("img").GetComponent<UISprite>().enabled = false;
                    }
                }

                if (this.transform.Find("frame1").Find("title").GetComponent<UILabel>())
                {
                    if (norInfo.frame1Title != null)
                    {
                        // The title is set through its localization key. A title without
                        // UILocalize keeps its current text, and OnLocalize is not called here as
                        // it is in the SHOP branch.
                        if (this.transform.Find("frame1").Find("title").GetComponent<UILocalize>())
                        {
                            this.transform.Find("frame1").Find("title").GetComponent<UILocalize>().key = norInfo.frame1Title;
                        }
                    }
                    else
                    {
                        this.transform.Find("frame1").Find("title").GetComponent<UILabel>().enabled = false;
                    }
                }

                if (this.transform.Find("frame1").Find("explain1").Find("img").GetComponent<UISprite>())
                {
                    if (norInfo.explain1Img != null)
                    {
                        this.transform.Find("frame1").Find("explain1").Find("img").GetComponent<UISprite>().spriteName = norInfo.explain1Img;
                        // MakePixelPerfect resizes the widget to the new sprite's native size. The
                        // explain1 and explain2 images get this step; the explain3 image does not.
                        this.transform.Find("frame1").Find("explain1").Find("img").GetComponent<UISprite>().MakePixelPerfect();
                    }
                    else
                    {
                        this.transform.Find("frame1").Find("explain1").Find("img").GetComponent<UISprite>().enabled = false;
                    }
                }

                if (this.transform.Find("frame1").Find("explain1").Find("text").GetComponent<UILabel>())
                {
                    if (norInfo.explain1Text != null)
                    {
                        this.transform.Find("frame1").Find("explain1").Find("text").GetComponent<UILabel>().text = norInfo.explain1Text;
                    }
                    else
                    {
                        this.transform.Find("frame1").Find("explain1").Find("text").GetComponent<UILabel>().enabled = false;
                    }
                }

                if (this.transform.Find("frame1").Find("explain2").Find("img").GetComponent<UISprite>())
                {
                    if (norInfo.explain2Img != null)
                    {
                        this.transform.Find("frame1").Find("explain2").Find("img").GetComponent<UISprite>().spriteName = norInfo.explain2Img;
                        this.transform.Find("frame1").Find("explain2").Find("img").GetComponent<UISprite>().MakePixelPerfect();
                    }
                    else
                    {
                        this.transform.Find("frame1").Find("explain2").Find("img").GetComponent<UISprite>().enabled = false;
                    }
                }

                if (this.transform.Find("frame1").Find("explain2").Find("text").GetComponent<UILabel>())
                {
                    if (norInfo.explain2Text != null)
                    {
                        this.transform.Find("frame1").Find("explain2").Find("text").GetComponent<UILabel>().text = norInfo.explain2Text;
                    }
                    else
                    {
                        this.transform.Find("frame1").Find("explain2").Find("text").GetComponent<UILabel>().enabled = false;
                    }
                }

                if (this.transform.Find("frame1").Find("explain3").Find("img").GetComponent<UISprite>())
                {
                    if (norInfo.explain3Img != null)
                    {
                        this.transform.Find("frame1").Find("explain3").Find("img").GetComponent<UISprite>().spriteName = norInfo.explain3Img;
                    }
                    else
                    {
                        this.transform.Find("frame1").Find("explain3").Find("img").GetComponent<UISprite>().enabled = false;
                    }
                }

                if (this.transform.Find("frame1").Find("explain3").Find("text").GetComponent<UILabel>())
                {
                    if (norInfo.explain3Text != null)
                    {
                        this.transform.Find("frame1").Find("explain3").Find("text").GetComponent<UILabel>().text = norInfo.explain3Text;
                    }
                    else
                    {
                        this.transform.Find("frame1").Find("explain3").Find("text").GetComponent<UILabel>().enabled = false;
                    }
                }

                // frame2 is the button frame; its icon comes from frame2IconImg and its caption
                // from frame2Title.
                if (this.transform.Find("frame2").Find("img").GetComponent<UISprite>())
                {
                    if (norInfo.frame2IconImg != null)
                    {
                        this.transform.Find("frame2").Find("img").GetComponent<UISprite>().spriteName = norInfo.frame2IconImg;
                    }
                    else
                    {
                        this.transform.Find("frame2").Find("img").GetComponent<UISprite>().enabled = false;
                    }
                }

                if (this.transform.Find("frame2").Find("text").GetComponent<UILabel>())
                {
                    if (norInfo.frame2Title != null)
                    {
                        this.transform.Find("frame2").Find("text").GetComponent<UILabel>().text = norInfo.frame2Title;
                    }
                    else
                    {
                        this.transform.Find("frame2").Find("text").GetComponent<UILabel>().enabled = false;
                    }
                }

                // The overlay texts are filled even while the overlay is hidden, so CheckUnlock
                // only has to toggle it.
                if(unLock)
                {
                    if (unLock.transform.Find("explain1"))
                    {
                        // When UILocalize is present, a null key disables only the localizer and
                        // the label keeps its current text. When UILocalize is absent, the label
                        // is disabled whatever unLockExplain1 holds.
                        if (unLock.transform.Find("explain1").GetComponent<UILocalize>())
                        {
                            if (norInfo.unLockExplain1 != null)
                            {
                                unLock.transform.Find("explain1").GetComponent<UILocalize>().key = norInfo.unLockExplain1;
                                // OnLocalize is called right after the key changes, so the label
                                // text follows the new key.
                                unLock.transform.Find("explain1").GetComponent<UILocalize>().OnLocalize();
                            }
                            else
                            {
                                unLock.transform.Find("explain1").GetComponent<UILocalize>().enabled = false;
                            }
                        }
                        else
                        {
                            unLock.transform.Find("explain1").GetComponent<UILabel>().enabled = false;
                        }
                    }

                    // explain2 follows the same rules, using unLockExplain2.
                    if (unLock.transform.Find("explain2"))
                    {
                        if (unLock.transform.Find("explain2").GetComponent<UILocalize>())
                        {
                            if (norInfo.unLockExplain2 != null)
                            {
                                unLock.transform.Find("explain2").GetComponent<UILocalize>().key = norInfo.unLockExplain2;
                                unLock.transform.Find("explain2").GetComponent<UILocalize>().OnLocalize();
                            }
                            else
                            {
                                unLock.transform.Find("explain2").GetComponent<UILocalize>().enabled = false;
                            }
                        }
                        else
                        {
                            unLock.transform.Find("explain2").GetComponent<UILabel>().enabled = false;
                        }
                    }
                }

                break;

            case TempletType.ADVER:

                // Each write needs both a non-null string and the widget. Nothing is disabled
                // here, so a null field keeps the widget's previous look.
                if (adverInfo.frame1IconImg != null && this.transform.Find("frame1").Find("img").GetComponent<UISprite>())
                {
                    this.transform.Find("frame1").Find("img").GetComponent<UISprite>().spriteName = adverInfo.frame1IconImg;
                }

                if (adverInfo.frame1Title != null && this.transform.Find("frame1").Find("title").GetComponent<UILabel>() &&
                    this.transform.Find("frame1").Find("title").GetComponent<UILocalize>())
                {
                    this.transform.Find("frame1").Find("title").GetComponent<UILocalize>().key = adverInfo.frame1Title;
                }

                break;
            case TempletType.SPECIAL1:

                if (speci1Info.frame1IconImg != null && this.transform.Find("frame1").Find("img").GetComponent<UISprite>())
                {
                    this.transform.Find("frame1").Find("img").GetComponent<UISprite>().spriteName = speci1Info.frame1IconImg;
                }

                if (speci1Info.frame1Tile != null && this.transform.Find("frame1").Find("title").GetComponent<UILabel>() && this.transform.Find("frame1").Find("title").GetComponent<UILocalize>())
                {
                    this.transform.Find("frame1").Find("title").GetComponent<UILocalize>().key = speci1Info.frame1Tile;
                }

                // SPECIAL1's explain text reaches frame1/text through its localization key, while
                // the frame2 and frame3 captions below are written as plain label text.
                if (speci1Info.explain1Text != null && this.transform.Find("frame1").Find("text").GetComponent<UILabel>() && this.transform.Find("frame1").Find("text").GetComponent<UILocalize>())
                {
                    this.transform.Find("frame1").Find("text").GetComponent<UILocalize>().key = speci1Info.explain1Text;
                }

                if (speci1Info.frame2IconImg != null && this.transform.Find("frame2").Find("img").GetComponent<UISprite>())
                {
                    this.transform.Find("frame2").Find("img").GetComponent<UISprite>().spriteName = speci1Info.frame2IconImg;
                }

                if (speci1Info.frame2Text != null && this.transform.Find("frame2").Find("text").GetComponent<UILabel>())
                {
                    this.transform.Find("frame2").Find("text").GetComponent<UILabel>().text = speci1Info.frame2Text;
                }

                // frame3 is the second button, which only SPECIAL1 wires.
                if (speci1Info.frame3IconImg != null && this.transform.Find("frame3").Find("img").GetComponent<UISprite>())
                {
                    this.transform.Find("frame3").Find("img").GetComponent<UISprite>().spriteName = speci1Info.frame3IconImg;
                }

                if (speci1Info.frame3Text != null && this.transform.Find("frame3").Find("text").GetComponent<UILabel>())
                {
                    this.transform.Find("frame3").Find("text").GetComponent<UILabel>().text = speci1Info.frame3Text;
                }



                break;

            case TempletType.SPECIAL2:

                if (speci2Info.frame1IconImg != null && this.transform.Find("frame1").Find("img").GetComponent<UISprite>())
                {
                    this.transform.Find("frame1").Find("img").GetComponent<UISprite>().spriteName = speci2Info.frame1IconImg;
                }

                // Here the title string goes to frame1/text, not to frame1/title.
                if (speci2Info.frame1Title != null && this.transform.Find("frame1").Find("text").GetComponent<UILabel>() && 
                    this.transform.Find("frame1").Find("text").GetComponent<UILocalize>())
                {
                    this.transform.Find("frame1").Find("text").GetComponent<UILocalize>().key = speci2Info.frame1Title;
                }

                if (speci2Info.frame2IconImg != null && this.transform.Find("frame2").Find("img").GetComponent<UISprite>())
                {
                    this.transform.Find("frame2").Find("img").GetComponent<UISprite>().spriteName = speci2Info.frame2IconImg;
                }

                if (speci2Info.frame2Text != null && this.transform.Find("frame2").Find("text").GetComponent<UILabel>())
                {
                    this.transform.Find("frame2").Find("text").GetComponent<UILabel>().text = speci2Info.frame2Text;
                }


                break;

            case TempletType.INVEN:

                if (invenInfo.frame1IconImg != null && this.transform.Find("frame1").Find("img").GetComponent<UISprite>())
                {
                    this.transform.Find("frame1").Find("img").GetComponent<UISprite>().spriteName = invenInfo.frame1IconImg;
                }

                // This branch alone checks that frame1 and its title child exist before it reads
                // their components.
                if (invenInfo.frame1Tile != null && this.transform.Find("frame1") && this.transform.Find("frame1").Find("title") &&
                    this.transform.Find("frame1").Find("title").GetComponent<UILabel>() && this.transform.Find("frame1").Find("title").GetComponent<UILocalize>())
                {
                    this.transform.Find("frame1").Find("title").GetComponent<UILocalize>().key = invenInfo.frame1Tile;
                }

                // explain1Text is a localization key here, set on frame1/text.
                if (invenInfo.explain1Text != null && this.transform.Find("frame1").Find("text").GetComponent<UILabel>() &&
                    this.transform.Find("frame1").Find("text").GetComponent<UILocalize>())
                {
                    this.transform.Find("frame1").Find("text").GetComponent<UILocalize>().key = invenInfo.explain1Text;
                }


                break;

            case TempletType.SHOP:

                if (shopInfo.frame1IconImg != null && this.transform.Find("frame1").Find("img").GetComponent<UISprite>())
                {
                    this.transform.Find("frame1").Find("img").GetComponent<UISprite>().spriteName = shopInfo.frame1IconImg;
                }

                if (shopInfo.frame1Title != null && this.transform.Find("frame1").Find("title").GetComponent<UILabel>() && 
                    this.transform.Find("frame1").Find("title").GetComponent<UILocalize>())
                {
                    this.transform.Find("frame1").Find("title").GetComponent<UILocalize>().key = shopInfo.frame1Title;
                    // SHOP calls OnLocalize after each key change. The title keys in the NORMAL,
                    // ADVER, SPECIAL1, SPECIAL2 and INVEN branches are set without this call.
                    this.transform.Find("frame1").Find("title").GetComponent<UILocalize>().OnLocalize();
                }

                if (shopInfo.explain1Text != null && this.transform.Find("frame1").Find("text").GetComponent<UILabel>() &&
                    this.transform.Find("frame1").Find("text").GetComponent<UILocalize>())
                {
                    this.transform.Find("frame1").Find("text").GetComponent<UILocalize>().key = shopInfo.explain1Text;
                    this.transform.Find("frame1").Find("text").GetComponent<UILocalize>().OnLocalize();
                }

                if (shopInfo.frame2IconImg != null && this.transform.Find("frame2").Find("img").GetComponent<UISprite>())
                {
                    this.transform.Find("frame2").Find("img").GetComponent<UISprite>().spriteName = shopInfo.frame2IconImg;
                }

                if (shopInfo.frame2Text != null && this.transform.Find("frame2").Find("text").GetComponent<UILabel>())
                {
                    this.transform.Find("frame2").Find("text").GetComponent<UILabel>().text = shopInfo.frame2Text;
                }

                // The gold styling replaces the backgrounds of frame1 and frame2 themselves, not
                // their img children.
                if(shopInfo.frameGold)
                {
                    if (this.transform.Find("frame1").GetComponent<UISprite>())
                    {
                        this.transform.Find("frame1").GetComponent<UISprite>().spriteName = "info_slot_02";
                    }

                    if (this.transform.Find("frame2").GetComponent<UISprite>())
                    {
                        this.transform.Find("frame2").GetComponent<UISprite>().spriteName = "button_gold";
                    }
                }

                break;

            // END, and any value without a case, renders nothing.
            default:
                break;
        }
    }


}
