/*
 * Builds and drives a leader ("class") character on the 3D battle board: a frame mesh, shield,
 * life icon, frame effect, two mask sprites and an optional Spine character. CreateLoadResouceVfx
 * must run first, because it fills the GameObject, mask, animator and position fields that every
 * other member reads. Subclasses supply placement, mirroring, tags, sorting orders and skin ids
 * through the abstract hooks. Motion, face, frame pop-out and voice requests go to the Spine
 * animator or are delegated to LeaderVoiceManager and message vfx objects.
 */
using Cute;
using Spine.Unity;
using System.Collections;
using System.Linq;
using UnityEngine;
using Wizard.Battle.Resource;
using Wizard.Battle.Sound;
using Wizard.Battle.Touch;
using Wizard.Battle.View.Vfx;
using ToolboxResourcesManager = Cute.ResourcesManager;

namespace Wizard.Battle.Player.ClassCharacter
{
    public abstract class ClassCharacterBase : IClassCharacter
    {
        /// <summary>
        /// Target scale for the frame pop-out tweens: OutFrame grows the spine to 1.3 times this,
        /// (8.32, 8.32, 26.624), and WaitReturnFrame tweens it back to this value.
        /// </summary>
        private readonly Vector3 SPINE_DEFAULT_SCALE = new Vector3(6.4f, 6.4f, 20.48f);
        protected readonly int _classId;

        protected GameObject _spineObject;
        /// <summary>
        /// World position of the root, captured once during loading and used as the anchor for
        /// MessagePosition; it stays zero until the load vfx has run.
        /// </summary>
        protected Vector3 _initPosition = new Vector3();
        /// <summary>
        /// _skeletonAnimator and _animator are assigned only when a Spine prefab exists, so every
        /// method that uses them first checks for null.
        /// </summary>
        protected SkeletonAnimator _skeletonAnimator;
        protected Animator _animator;
        protected SpriteRenderer _maskSprite;
        protected SpriteRenderer _maskOutSprite;

        private LeaderVoiceManager _leaderVoiceManager;
        private IBattleResourceMgr _resourceMgr;

        public GameObject GameObject { get; protected set; }

        protected ClassCharacterBase(int classId, IBattleResourceMgr resourceMgr)
        {
            _classId = classId;
            _leaderVoiceManager = new LeaderVoiceManager(classId);
            _resourceMgr = resourceMgr;
        }

        /// <summary>
        /// Nothing is built here; the work runs only when the returned InstantVfx executes, and
        /// later calls such as OutFrame depend on the fields it sets.
        /// </summary>
        public virtual VfxBase CreateLoadResouceVfx()
        {
            return InstantVfx.Create(() =>
            {
                // First throws if no master row matches _classId, and int.Parse throws if a row's
                // id is not numeric.
                var classCharaData = Data.Master.ClassCharacterList.First(c => int.Parse(c.class_chara_id) == _classId);

                var classCardCreator = new ClassCardCreator(ToolboxResourcesManager.LoadObject<GameObject>(ToolboxResourcesManager.GetAssetTypePath(classCharaData.path, ResourcesManager.AssetLoadPathType.ClassCharaMesh, true), true, false));
                var centerCharacter = classCardCreator.LoadRootObject();

                // The cloned prefab must contain children named "ClassObj" and "Collider"; the
                // lookups below rely on both.
                var classCharaObj = GameMgr.GetIns().GetPrefabMgrIns().CloneObjectToParent(centerCharacter, BattleMgrBase.GetIns().m_Battle3DContainer);
                var classChara = classCharaObj.transform.FindChild("ClassObj").gameObject;
                var collider = classCharaObj.transform.FindChild("Collider").gameObject;

                GameObject = classCharaObj;
                GameObject.tag = GetTagName();
                GameObject.transform.localPosition = GetPosition();
                // Read after localPosition is set, so it holds the final world placement rather
                // than the clone's default position.
                _initPosition = GameObject.transform.position;

                classChara.transform.localScale = Global.CLASS_BATTLE_SCALE;
                classChara.tag = GetTagName();
                collider.tag = GetTagName();

                // The frame mesh is loaded by a fixed asset name, so every class shares the same
                // frame geometry.
                classChara.transform.FindChild("Class").GetComponent<MeshFilter>().sharedMesh = ToolboxResourcesManager.LoadObject<Mesh>(ToolboxResourcesManager.GetAssetTypePath("md_encampment_frame", ResourcesManager.AssetLoadPathType.ClassCharaMesh, true), true, false);

                var cardTemplate = classCharaObj.AddComponent<CardTemplate>();
                cardTemplate.CardWrapObjTemp = classChara;
                cardTemplate.Collider = collider.GetComponent<BoxCollider>();

                //Class Mesh 設定
                var classMesh = classChara.transform.FindChild("Class").transform;
                // Subclasses may ignore the current rotation; the enemy side returns a fixed
                // flipped rotation.
                classMesh.localRotation = ConvertBackPanelRotation(classMesh.localRotation);
                var shield = classChara.transform.FindChild("Shield").gameObject;
                shield.GetComponent<MeshFilter>().sharedMesh = ToolboxResourcesManager.LoadObject<Mesh>(ToolboxResourcesManager.GetAssetTypePath("md_Encampment_Shield", ResourcesManager.AssetLoadPathType.ClassCharaMesh, true), true, false);
                shield.GetComponent<MeshRenderer>().sharedMaterial = ToolboxResourcesManager.LoadObject<Material>(ToolboxResourcesManager.GetAssetTypePath("tx_Encampment_Shield", ResourcesManager.AssetLoadPathType.ClassCharaMeshMaterials, true), true, false);
                shield.transform.localPosition = GetShieldPosition();
                shield.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
                GameMgr.GetIns().GetEffectMgrIns().SetParticleShader(shield);
                var classMeshRender = classChara.transform.FindChild("Class").GetComponent<MeshRenderer>();
                var classMat = ToolboxResourcesManager.LoadObject(ToolboxResourcesManager.GetAssetTypePath("mt_Encampment_Frame", ResourcesManager.AssetLoadPathType.ClassCharaMaterial, true), true, false) as Material;
                classMat.mainTexture = ToolboxResourcesManager.LoadObject<Texture>(ToolboxResourcesManager.GetAssetTypePath("tx_Encampment_Frame", ResourcesManager.AssetLoadPathType.ClassCharaFrameTexture, true), true, false);
                var mat = ToolboxResourcesManager.LoadObject<Material>(ToolboxResourcesManager.GetAssetTypePath(GetTextureName(), ResourcesManager.AssetLoadPathType.ClassCharaMaterial, true), true, false);
                // The skin id is zero-padded for the encampment texture path, so skin 3 gives
                // "03", while the Spine path below uses the plain "3".
                mat.mainTexture = ToolboxResourcesManager.LoadObject<Texture>(ToolboxResourcesManager.GetAssetTypePath(GetSkinId().ToString("00"), ResourcesManager.AssetLoadPathType.ClassCharaEncampment, true), true, false);
                CardCreatorBase.SetupClassMaterialToCenterCharacterMesh(classMeshRender, mat, classMat);
                shield.SetActive(true);

                //----- effect
                SBattleLoad battleLoad = BattleMgrBase.GetIns().m_SBattleLoad;

                var effectPrefab = ToolboxResourcesManager.LoadObject<GameObject>(ToolboxResourcesManager.GetAssetTypePath("cmn_frame_class_1", ResourcesManager.AssetLoadPathType.Effect2D, true), true, false);
                GameObject effect = GameMgr.GetIns().GetPrefabMgrIns().CloneObjectToParent(effectPrefab, BattleMgrBase.GetIns().m_Battle3DContainer);
                GameMgr.GetIns().GetEffectMgrIns().SetUIParticleShader(effect, null, true, true);
                effect.transform.parent = classChara.transform;
                effect.transform.localPosition = new Vector3(0f, 0.1f, 0.15f);
                effect.transform.localRotation = GetMaskImageRotation();
                effect.transform.localScale = new Vector3(6.4f, 6.4f, 20.48f);
                effect.SetActive(false);
                // Kept inactive; CardTemplate holds the reference so other code can switch the
                // frame effect on.
                cardTemplate.FrameEffectNormal = effect;
                //----- End

                //ライフ表示アイコンを作る
                GameObject lifeIcon = GameMgr.GetIns().GetPrefabMgrIns().CloneObjectToParent(battleLoad.LifePoolIcon, BattleMgrBase.GetIns().m_Battle3DContainer);
                lifeIcon.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                lifeIcon.transform.parent = classChara.transform;
                lifeIcon.transform.localPosition = GetLifeIconPosition();

                //----- NOTE: do NOT move to preloading phase !!!
                classChara.transform.localScale = new Vector3(80f, 80f, 25f);
                collider.transform.localScale = new Vector3(80f, 80f, 25f);
                // The life label's starting text comes from the card parameter with id 0, not from
                // this class's own data.
                CardMaster.CardParameter classParam = CardMaster.GetInstance().GetCardParameterFromId(0);

                UILabel lifeLabel = lifeIcon.transform.FindChild("LifeLabel").GetComponent<UILabel>();
                cardTemplate.LifeLabelTemp = lifeLabel;
                lifeLabel.text = classParam.Life.ToString();

                //------ Mask
                _maskSprite = new GameObject().AddComponent<SpriteRenderer>();
                _maskSprite.sprite = ToolboxResourcesManager.LoadObject<Sprite>(ToolboxResourcesManager.GetAssetTypePath("tx_encampment_mask", ResourcesManager.AssetLoadPathType.ClassCharaTexture, true), true, false);
                _maskSprite.material = ToolboxResourcesManager.LoadObject<Material>(ToolboxResourcesManager.GetAssetTypePath("mt_encampment_mask", ResourcesManager.AssetLoadPathType.ClassCharaMaterial, true), true, false);
                _maskSprite.transform.parent = classChara.transform;
                _maskSprite.transform.localPosition = GetMaskImagePosition();
                _maskSprite.transform.localScale = Vector3.one * 0.46f;
                _maskSprite.gameObject.layer = 10;
                _maskSprite.sortingOrder = GetMaskSortingOrder();
                _maskSprite.name = "SpineMask";
                _maskSprite.transform.localRotation = GetMaskImageRotation();

                _maskOutSprite = new GameObject().AddComponent<SpriteRenderer>();
                _maskOutSprite.sprite = ToolboxResourcesManager.LoadObject<Sprite>(ToolboxResourcesManager.GetAssetTypePath("tx_encampment_mask_out", ResourcesManager.AssetLoadPathType.ClassCharaTexture, true), true, false);
                _maskOutSprite.material = ToolboxResourcesManager.LoadObject<Material>(ToolboxResourcesManager.GetAssetTypePath("mt_encampment_mask", ResourcesManager.AssetLoadPathType.ClassCharaMaterial, true), true, false);
                _maskOutSprite.transform.parent = classChara.transform;
                _maskOutSprite.transform.localPosition = GetMaskImagePosition();
                // Scaled to 20, far larger than the inner mask's 0.46, and hidden until OutFrame
                // switches it on.
                _maskOutSprite.transform.localScale = new Vector3(20f, 20f, 1f);
                _maskOutSprite.gameObject.layer = 10;
                _maskOutSprite.sortingOrder = GetMaskSortingOrder();
                _maskOutSprite.name = "SpineMaskOut";
                _maskOutSprite.gameObject.SetActive(false);

                // Cleared so that a missing Spine prefab leaves no spine object for the frame
                // tweens to move.
                _spineObject = null;
                var spinePrefab = ToolboxResourcesManager.LoadObject<GameObject>(ToolboxResourcesManager.GetAssetTypePath(GetSkinId().ToString(), ResourcesManager.AssetLoadPathType.ClassCharaSpine, true), true, false);
                if (spinePrefab != null)
                {
                    _spineObject = Object.Instantiate<GameObject>(spinePrefab);
                    var spineTransform = _spineObject.transform;
                    spineTransform.parent = classChara.transform;
                    spineTransform.localPosition = GetSpinePosition();
                    spineTransform.localScale = ConvertSpineScale(spineTransform.localScale);

                    // Assumes the prefab's first child carries both the SkeletonAnimator and the
                    // Animator.
                    _skeletonAnimator = spineTransform.GetChild(0).GetComponent<SkeletonAnimator>();
                    _skeletonAnimator.gameObject.GetComponent<MeshRenderer>().sortingOrder = GetSpineSortingOrder();
                    _animator = spineTransform.GetChild(0).GetComponent<Animator>();
                    _animator.speed = 1f;
                }

                // The whole character stays hidden after building until other code activates it.
                GameObject.SetActive(false);
            });
        }

        /// <summary>
        /// Per-side hooks read during loading and by the frame tweens; the player side returns
        /// neutral values and the enemy side returns mirrored ones.
        /// </summary>
        protected abstract string GetTagName();

        protected abstract Quaternion ConvertBackPanelRotation(Quaternion originalRotation);

        protected abstract Vector3 GetPosition();

        protected abstract Vector3 GetSpinePosition();

        protected abstract Vector3 GetMaskImagePosition();

        protected abstract Vector3 GetShieldPosition();

        protected abstract Vector3 GetLifeIconPosition();

        protected abstract string GetTextureName();

        protected abstract Quaternion GetMaskImageRotation();

        /// <summary>
        /// Receives the instantiated prefab's own local scale, so a subclass can mirror it by
        /// negating an axis.
        /// </summary>
        protected abstract Vector3 ConvertSpineScale(Vector3 originalScale);

        protected abstract int GetSpineSortingOrder();

        protected abstract int GetMaskSortingOrder();

        /// <summary>
        /// Called twice during loading, once for the encampment texture and once for the Spine
        /// prefab.
        /// </summary>
        protected abstract int GetSkinId();

        /// <summary>
        /// Anchor passed to EmotionShowMessageVfx when a voice line's text bubble is shown.
        /// </summary>
        protected abstract Vector3 MessagePosition { get; }

        /// <summary>
        /// Fires an Animator trigger named after the motion, then starts a coroutine that restores
        /// the default face once the clip has played.
        /// </summary>
        public void PlayMotion(ClassCharaPrm.MotionType motionType)
        {
            if (_animator == null)
                return;
            _animator.SetTrigger(motionType.ToString());
            BattleCoroutine.GetInstance().StartCoroutine(WaitMotionEnd());
        }

        /// <summary>
        /// The yield lets the animator enter the triggered state before its state info is read.
        /// </summary>
        private IEnumerator WaitMotionEnd()
        {
            // Animation をセットするのに時間がかかるため、待つ
            yield return null;

            float waitTime = 0f;
            // An idle clip waits half its length and any other clip its full length; a 2 s idle
            // therefore resets after 1 s and a 2 s attack after 2 s.
            if (GetCurrentClipIsName(ClassCharaPrm.MotionType.idle))
            {
                waitTime = _animator.GetCurrentAnimatorStateInfo(0).length * 0.5f;
            }
            else
            {
                waitTime = _animator.GetCurrentAnimatorStateInfo(0).length;
            }

            yield return new WaitForSeconds(waitTime);

            ChangeFace(ClassCharaPrm.FaceType.skin_01);
        }

        /// <summary>
        /// Switches the Spine skin by the enum's name, so each FaceType value must match a skin
        /// name in the skeleton data.
        /// </summary>
        public void ChangeFace(ClassCharaPrm.FaceType faceType)
        {
            if (_skeletonAnimator == null)
                return;
            _skeletonAnimator.skeleton.SetSkin(faceType.ToString());
        }

        /// <summary>
        /// Voice loading and playback are delegated to the LeaderVoiceManager created for this
        /// class id.
        /// </summary>
        public VfxBase CreateLoadVoiceResource(string voiceId)
        {
            return _leaderVoiceManager.CreateLoadResouceVfx(voiceId);
        }

        public VfxBase PlayVoice(string voiceId, bool forcePlay = false)
        {
            return _leaderVoiceManager.CreatePlayVfx(voiceId, forcePlay);
        }

        /// <summary>
        /// Each call creates a new message vfx placed at the subclass's MessagePosition.
        /// </summary>
        public VfxBase ShowVoiceMessage(string text)
        {
            return new EmotionShowMessageVfx(text, MessagePosition, _resourceMgr);
        }

        public VfxBase HideVoiceMessage()
        {
            return new EmotionHideMessageVfx(_resourceMgr);
        }

        /// <summary>
        /// Needs the load vfx to have run, since _maskOutSprite is created only there; sorting
        /// order 1000 lifts the spine above the mask while it pops out.
        /// </summary>
        public void OutFrame()
        {
            _maskOutSprite.gameObject.SetActive(true);
            if (_skeletonAnimator != null)
                _skeletonAnimator.gameObject.GetComponent<MeshRenderer>().sortingOrder = 1000;

            if (_spineObject != null)
            {
                // Moves to local (3, 2, -5) and scales up over 0.3 s with ease-out, so the motion
                // is fast at the start.
                iTween.MoveTo(_spineObject, iTween.Hash(
                    "position", new Vector3(3f, 2f, -5f),
                    "time", 0.30f,
                    "islocal", true,
                    "easetype", iTween.EaseType.easeOutExpo
                    ));
                iTween.ScaleTo(_spineObject, iTween.Hash(
                    "scale", SPINE_DEFAULT_SCALE * 1.3f,
                    "time", 0.30f,
                    "easetype", iTween.EaseType.easeOutExpo
                    ));
            }
        }

        public void IntoFrame()
        {
            BattleCoroutine.GetInstance().StartCoroutine(WaitReturnFrame());
        }

        /// <summary>
        /// Tweens back to the subclass spine position and the default scale, then waits out the
        /// same 0.3 s before restoring sorting and hiding the mask-out.
        /// </summary>
        private IEnumerator WaitReturnFrame()
        {
            if (_spineObject != null)
            {
                iTween.MoveTo(_spineObject, iTween.Hash(
                    "position", GetSpinePosition(),
                    "time", 0.30f,
                    "islocal", true,
                    "easetype", iTween.EaseType.easeInExpo
                    ));
                iTween.ScaleTo(_spineObject, iTween.Hash(
                    "scale", SPINE_DEFAULT_SCALE,
                    "time", 0.30f,
                    "easetype", iTween.EaseType.easeInExpo
                    ));
            }

            // Matches the tween time, so the sorting order and mask change only after the spine is
            // back inside the frame.
            yield return new WaitForSeconds(0.3f);
            if (_skeletonAnimator != null)
                _skeletonAnimator.gameObject.GetComponent<MeshRenderer>().sortingOrder = GetSpineSortingOrder();
            _maskOutSprite.gameObject.SetActive(false);
        }

        /// <summary>
        /// Returns the length in seconds of the current state on layer 0, or 0 when there is no
        /// Spine animator.
        /// </summary>
        public float GetCurrentClipTime()
        {
            if (_animator == null)
                return 0;
            return _animator.GetCurrentAnimatorStateInfo(0).length;
        }

        /// <summary>
        /// Compares the current layer-0 state with the motion enum's name; returns false when there
        /// is no animator.
        /// </summary>
        public bool GetCurrentClipIsName(ClassCharaPrm.MotionType motionType)
        {
            if (_animator == null)
                return false;
            return _animator.GetCurrentAnimatorStateInfo(0).IsName(motionType.ToString());
        }
    }
}
