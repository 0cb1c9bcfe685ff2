/*
 * Whitens a block's sprite materials as the block loses life. Start and Init walk this transform
 * and all its children recursively, keep each SpriteRenderer material whose name begins with
 * "block_animate_t1", and reset their "_FlashAmount" to 0. Each hit then sets that value to the
 * fraction of life lost, via the inherited m_BlockInfo.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Mibenia2DSpriteAnimation))]
public class Ani_Block : Nor_Block
{
    private Material[] whiteMat;
    private Mibenia2DSpriteAnimation mSprAni;

    protected override void Awake()
    {
        base.Awake();
        mSprAni = gameObject.GetComponent<Mibenia2DSpriteAnimation>();
    }
    protected override void Start()
    {
        base.Start();
        findAllMaterils();
        changeWhiteValue(0);
    }
    public override void Init()
    {
        base.Init();
              
        findAllMaterils();
        changeWhiteValue(0);
    }

    protected override void OnAttacked_UpdateObjectShape()
    {
        // For example, 30 life left of 120 gives 1 - 0.25 = 0.75, so the materials are three
        // quarters of the way to the flash value.
        float _ratio = 1 - m_BlockInfo.m_fLife / m_BlockInfo.m_fMaxLife;
        changeWhiteValue(_ratio);
    }

    void findAllMaterils()
    {
        List<Material> _List = new List<Material>();
        findAllMaterils_Recursive(this.transform, ref _List);
        
        whiteMat = _List.ToArray();
    }
    private void findAllMaterils_Recursive(Transform tfm, ref List<Material> mList_ )
    {
        SpriteRenderer _Spr = tfm.GetComponent<SpriteRenderer>();

        // StartsWith is used rather than equality because the per-renderer material copy that
        // Unity returns carries an added " (Instance)" suffix.
        if (_Spr && _Spr.material.name.StartsWith("block_animate_t1")) 
            mList_.Add(_Spr.material);

        //遞迴部分
        for (int i = 0; i < tfm.childCount; i++)
        {
            Transform _ChildTfm = tfm.GetChild(i);
            findAllMaterils_Recursive(_ChildTfm, ref mList_);
        }
    }

    private void changeWhiteValue(float v_)
    {
        if (whiteMat == null)
            return;

        for (int i = 0; i < whiteMat.Length ; i++)
        {
            whiteMat[i].SetFloat("_FlashAmount", v_);
        }
    }
}
