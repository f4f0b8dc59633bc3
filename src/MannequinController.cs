/*
 * Applies a saved mannequin look to a skinned mesh and prepares tutorial animations. SetMannequin
 * reads the data's FeatureDataItem fields by reflection and turns each one into a blend-shape
 * weight or an eyebrow mesh choice. It then passes skin, brow, hair, eye colour and age through
 * the MakeupHandler. SetAnimation first calls Clear, which destroys the previous product instance
 * and stops its watching coroutine. It then instantiates a product prefab or hands the animation
 * to AnimationController, and tells CameraController which camera to show. RunAnimation plays
 * whichever one was prepared and calls back when it finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class MannequinController : MonoSingletonPersistent<MannequinController>
{
    public GameObject Mannequin;
    public GameObject EyeBrows;
    public MakeupHandler MakeupEffects;
    public AnimationController AnimController;
    private GameObject _nonMannequinAnimation;

    public SkinnedMeshRenderer MeshR
    {
        get;
        private set;
    }

    private ObjectRotationContoller _rotationController;
    private IEnumerator _coroutine;

    private void Awake()
    {
        _awake();

        MeshR = Mannequin.GetComponent<SkinnedMeshRenderer>();

        if (Mannequin.GetComponent<MeshCollider>() == null)
        {
            Mannequin.AddComponent<MeshCollider>();
        }

        // The collider gets the renderer's shared mesh asset, so it keeps the undeformed shape
        // rather than following blend-shape weights.
        Mannequin.GetComponent<MeshCollider>().sharedMesh = MeshR.sharedMesh;

        // EnableDrag and ResetMannequinPos both act through this component.
        _rotationController = Mannequin.AddComponent<ObjectRotationContoller>();
    }

    public void SetMannequin(MannequinDataItem data)
    {
        MakeupEffects.Setup(false);
        // GetFields returns the public fields of the data's runtime type; only fields whose
        // declared type is exactly FeatureDataItem are applied.
        FieldInfo[] info = data.GetType().GetFields();
        FeatureDataItem item;

        for (int i = 0; i < info.Length; i++)
        {
            if (info[i].FieldType == typeof(FeatureDataItem))
            {
                item = info[i].GetValue(data) as FeatureDataItem;

                // A feature with an eyebrow ID selects an eyebrow mesh instead of setting a morph,
                // so its MorphID is not used.
                if (string.IsNullOrEmpty(item.EyebrowID))
                {
                    SetBlendWeight(item.MorphID, item.MorphClamp);
                }
                else
                {
                    SetBlendWeight(item.EyebrowID);
                }
            }
        }

        SetColour(data.SkinColour, ColourGroup.ColourGroupTarget.Skin);
        SetColour(data.BrowColour, ColourGroup.ColourGroupTarget.Brow);
        SetColour(data.HairColour, ColourGroup.ColourGroupTarget.Hair);

        // The name must match a blend shape on the mesh; an unknown name is skipped without error
        // by SetBlendWeight.
        SetBlendWeight("State - Fat", data.WeightMorphValue);
        // The raw age value is mapped through the DataManager's age slider, and its TextureValue
        // drives the makeup age.
        SetAge(MonoSingletonPersistent<DataManager>.Instance.Features.Age.GetSliderValue(data.AgeMorphValue).TextureValue);
        SetColourTexture(data.EyeColour);
    }

    public void SetBlendWeight(string blendID, float value)
    {
        if (string.IsNullOrEmpty(blendID))
        {
            return;
        }

        Mesh m = MeshR.sharedMesh;

        // Linear search by name; only the first blend shape with that name is set.
        for (int i = 0; i < m.blendShapeCount; i++)
        {
            if (blendID == m.GetBlendShapeName(i))
            {
                MeshR.SetBlendShapeWeight(i, value);
                return;
            }
        }
    }

    public void SetBlendWeight(string meshName)
    {
        int count = EyeBrows.transform.childCount;

        // The child named meshName is shown and every other child is hidden; if no child matches,
        // all eyebrows end up hidden.
        for(int i = 0; i < count; i++)
        {
            if (EyeBrows.transform.GetChild(i).name == meshName)
            {
                EyeBrows.transform.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                EyeBrows.transform.GetChild(i).gameObject.SetActive(false);
            }
        }
    }

    public void PrevStep()
    {
        MakeupEffects.PrevStep();
    }

    public void NextStep()
    {
        MakeupEffects.NextStep();
    }

    public void SetAge(float age)
    {
        MakeupEffects._Age = age;
        MakeupEffects.ChangeAge();
    }

    public void SetColour(ColourDataItem colour, ColourGroup.ColourGroupTarget target)
    {
        // Each target resets the makeup stage to 0 before InitiateStage applies it again; skin
        // also calls SkinColour after storing the tone. Any other target does nothing.
        switch(target)
        {
            case ColourGroup.ColourGroupTarget.Brow:
                MakeupEffects._StageNumber = 0;
                MakeupEffects._Eyebrows.SetEyebrowColour(colour);
                MakeupEffects.InitiateStage();
                break;
            case ColourGroup.ColourGroupTarget.Hair:
                MakeupEffects._StageNumber = 0;
                MakeupEffects._HairColor.SetHairColour(colour);
                MakeupEffects.InitiateStage();
                break;
            case ColourGroup.ColourGroupTarget.Skin:
                MakeupEffects._StageNumber = 0;
                MakeupEffects.SetSkinTone(colour);
                MakeupEffects.SkinColour();
                MakeupEffects.InitiateStage();
                break;
        }
    }

    public void SetColourTexture(TextureColourDataItem cTexture)
    {
        MakeupEffects._EyeColour.SetEyeColour(cTexture.ColourTexture);
    }

    public string[] GetActiveMorphs()
    {
        List<string> activeMorphs = new List<string>();

        Mesh m = MeshR.sharedMesh;

        for (int i = 0; i < m.blendShapeCount; i++)
        {
            if (MeshR.GetBlendShapeWeight(i) > 0)
            {
                activeMorphs.Add(m.GetBlendShapeName(i));
            }
        }

        return activeMorphs.ToArray();
    }

    public void RunAnimation(Action callback, Color c)
    {
        if (_coroutine != null)
        {
            StopCoroutine(_coroutine);    
        }

        // UnityEngine.Object's bool conversion makes this false both for null and for an instance
        // that was already destroyed.
        if (_nonMannequinAnimation)
        {
            Animator anim = _nonMannequinAnimation.GetComponent<Animator>();
            // Restarts layer 0 at "Default" and puts back the static colour, so a repeat run
            // starts from an uncoloured product.
            anim.Play("Default", 0);
            ProductAnimation productAnimation = _nonMannequinAnimation.GetComponentInChildren<ProductAnimation>();

            if (productAnimation != null)
            {
                productAnimation.ResetColour();
                productAnimation.ColouriseStatic(c);
            }

            _coroutine = _onAnimation(anim, c, callback);
            StartCoroutine(_coroutine);
        }
        else
        {
            AnimController.RunAnimation(callback);
        }
    }

    public void Clear()
    {
        AnimController.Clear();
        if (_nonMannequinAnimation != null)
        {
            DestroyImmediate(_nonMannequinAnimation);
            _nonMannequinAnimation = null;
        }

        if (_coroutine != null)
        {
            StopCoroutine(_coroutine);
        }
    }
    
    public void SetAnimation(TutorialAnimationAsset animation, StageData stageReveal, Color c, bool leftHanded = false)
    {
        if (stageReveal != null)
        {
            // The revealed stage replaces the entry at its own Index in the look data, and the
            // animation is tagged with that stage's ID.
            MakeupEffects._LookData._StageData[stageReveal.Index] = stageReveal;
            animation.StageID = stageReveal.StageID;
        }

        Clear();

        // The mannequin is hidden whenever the asset has a product prefab; the branch below shows
        // it again only when the prefab has no camera of its own.
        Mannequin.SetActive(animation.ProductAnim == null);

        if (animation.IsNonMannequinAnimation && animation.ProductAnim != null)
        {
            _nonMannequinAnimation = Instantiate(animation.ProductAnim);
            _nonMannequinAnimation.transform.position = AnimController.transform.position;
            
            // A prefab with its own AnimationCam is filmed by that camera; otherwise the mannequin
            // camera at CameraPos is used.
            if(_nonMannequinAnimation.GetComponent<ProductAnimation>().AnimationCam != null)
            {
                CameraController.Instance.SetProductCamera(_nonMannequinAnimation.GetComponent<ProductAnimation>().AnimationCam);
            }
            else
            {
                Mannequin.SetActive(true);
                CameraController.Instance.SetMannequinCamera(animation.CameraPos);
            }
        }
        else
        {
            AnimController.SetAnimation(animation, MeshR, c, leftHanded);
            CameraController.Instance.SetMannequinCamera(animation.CameraPos);
        }
    }

    public void ResetMannequinPos()
    {
        _rotationController.ResetPos();
    }

    public void EnableDrag(bool enabled)
    {
        // Refreshed on every call because the live camera changes with each SetMannequinCamera or
        // SetProductCamera.
        _rotationController.ZoomCam = CameraController.Instance.GetCamera();
        _rotationController.EnableDrag(enabled);
    }

    IEnumerator _onAnimation(Animator animator, Color c, Action callback)
    {
        bool hasColoured = false;
        AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(0);

        // Play takes effect on the animator's next update, so the state can still read "End" from
        // the previous run; the 1.5 s wait lets it leave End before the loop checks.
        if (state.IsName("End"))
        {
            yield return new WaitForSeconds(1.5f);
        }

        // Polls once a second, so colouring and the callback can lag the animator's state by up to
        // about a second.
        while (!animator.GetCurrentAnimatorStateInfo(0).IsName("End"))
        {
            #region Colouring
            AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);

            if (info.IsName("Colour") && !hasColoured)
            {
                ProductAnimation anim = animator.gameObject.GetComponent<ProductAnimation>();

                if (anim != null)
                {
                    anim.Colourise(c);
                }

                hasColoured = true;
            }
            #endregion
            // The colour is only set once per instance,
            // so that a looping animation doesn't colour again

            yield return new WaitForSeconds(1.0f);
        }

        if (callback != null)
        {
            callback();
        }
    }
}
