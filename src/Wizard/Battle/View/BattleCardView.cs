/*
 * Wraps one card's scene object during battle. The constructor copies a BuildInfo bundle of
 * references and callbacks, adds a CriAtomSource for voices and builds an empty voice table.
 * Callers then load or release the card's effects as parallel VFX, switch frame glows, write stat
 * labels and attach named child objects. Glow state comes from the injected touchable, movable and
 * condition callbacks, which are called each time UpdateMovability runs. A queue of attack pairs
 * records which attacks the card takes part in; ResetCardAfterAttack removes the front pair and
 * readies the next one.
 */
#define USE_DBGSYS

using System;
using System.Collections.Generic;
using Toolbox = Cute.Toolbox;
using UnityEngine;
using System.IO;
using System.Linq;
using Cute;
//using Cute.Effect;
using Cute.Sound;
using Wizard.Battle.View.Vfx;
using Wizard.Battle.Resource;

namespace Wizard.Battle.View
{
    /// <summary>
    /// バトルで使用するカードのゲームオブジェクトのラッパー
    /// </summary>
    public class BattleCardView : IBattleCardView
    {
        public bool playVoiceOnDeath;
        /// <summary>
        /// When true, UpdateMovability hides the can-play glow whatever the movable and touchable
        /// callbacks return.
        /// </summary>
        public bool areArrowsForcedOff;
        public bool isHiddenFromHandView;
        public bool isCardQueuedToBePlayed;
        public bool isBeingSelectedInAttack;
        /// <summary>
        /// First-in, first-out list of the attack pairs this card takes part in. The front pair is
        /// the current attack: CurrentAttackPairCardIsInvolvedIn reads it and ResetCardAfterAttack
        /// removes it.
        /// </summary>
        public readonly Queue<AttackSelectControl.AttackPair> attackPairsCardIsInvolvedIn;
        /// <summary>
        /// 使用頻度が高い参照を型チェックの無い参照で
        /// 持っておくための参照を用意し
        /// リソースマネージャを呼ぶ参照を簡便化するための参照
        /// </summary>
        protected readonly IBattleResourceMgr _resourceMgr;

        /// <summary>
        /// アタッチ済みオブジェクト辞書
        /// </summary>
        private readonly Dictionary<string, GameObject> _attachedObjectDictionary = new Dictionary<string, GameObject>();

        /// <summary>
        /// アタッチ予約されているオブジェクトの名前のリスト
        /// </summary>
        private readonly List<string> _attachReserveList = new List<string>();

        /// <summary>
        /// どこでもタップキャラを動かすことを判定する関数
        /// </summary>
        private Func<bool> GetIsTouchable;

        /// <summary>
        /// カード指示時の判定に必要な、どこでもタップキャラを動かす
        /// ことを判定できる関数
        /// </summary>
        private Func<bool> GetIsMovable;

        /// <summary>
        /// カードの効果発動条件を達成しているか
        /// </summary>
        private Func<bool> GetIsAdditionalEffectConditionFulfilled;

        /// <summary>
        /// ボイス再生用のCriAtomSource
        /// </summary>
        private CriAtomSource m_criAtomSource;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="buildInfo">組み立てに必要な情報</param>
        public BattleCardView(BuildInfo buildInfo)
        {
            // _resourceMgr must be set here, because LoadResource and UnloadResource use it
            // without a null check.
            _resourceMgr = buildInfo.resourceMgr;
            CardInfo = buildInfo.cardInfo;
            GameObject = buildInfo.gameObject;
            GetIsTouchable = buildInfo.getIsTouchable;
            GetIsMovable = buildInfo.getIsMovable;
            GetIsOnMove = buildInfo.getIsOnMove;
            GetIsAdditionalEffectConditionFulfilled = buildInfo.getIsAdditionalEffectConditionFulfilled;
            m_BattleCamera = buildInfo.battleCamera;
            m_BackGround = buildInfo.backGround;
            // Must run after GameObject is assigned, since SetupVoiceObject adds the CriAtomSource
            // component to that object.
            SetupVoiceObject();
            playVoiceOnDeath = false;
            areArrowsForcedOff = false;
            isHiddenFromHandView = false;
            isCardQueuedToBePlayed = false;
            isBeingSelectedInAttack = false;
            attackPairsCardIsInvolvedIn = new Queue<AttackSelectControl.AttackPair>();
            // This is a virtual call from the constructor, so an override runs before any derived
            // constructor body. The base version ignores the id and binds an all-empty voice table
            // to CardInfo.
            InitializeVoiceInfo(buildInfo.cardInfo.CardId);
        }

        /// <summary>
        /// Plain bundle of what the constructor copies. The callbacks are stored as they are and
        /// only invoked later, never evaluated while the view is being built.
        /// </summary>
        public class BuildInfo
        {
            public IReadOnlyBattleCardInfo cardInfo;
            public GameObject gameObject;
            public BattleCamera battleCamera;
            public BackGroundBase backGround;
            public IBattleResourceMgr resourceMgr;
            public Func<bool> getIsTouchable;
            public Func<bool> getIsMovable;
            public Func<bool> getIsOnMove;
            public Func<bool> getIsAdditionalEffectConditionFulfilled;

            public BuildInfo(
                IReadOnlyBattleCardInfo cardInfo,
                GameObject gameObject, 
                BattleCamera battleCamera, 
                BackGroundBase backGround,
                IBattleResourceMgr resourceMgr,
                Func<bool> getIsTouchable,
                Func<bool> getIsMovable,
                Func<bool> getIsOnMove,
                Func<bool> getIsAdditionalEffectConditionFulfilled)
            {
                this.cardInfo = cardInfo;
                this.gameObject = gameObject;
                this.battleCamera = battleCamera;
                this.backGround = backGround;
                this.resourceMgr = resourceMgr;
                this.getIsTouchable = getIsTouchable;
                this.getIsMovable = getIsMovable;
                this.getIsOnMove = getIsOnMove;
                this.getIsAdditionalEffectConditionFulfilled = getIsAdditionalEffectConditionFulfilled;
            }
        }

        /// <summary>
        /// カードのボイス名を保持する読み取り専用の情報
        /// </summary>
        public class ReadOnlyVoiceInfo
        {
            private readonly IReadOnlyBattleCardInfo CardInfo;
            private readonly string NormalAtkVoice;
            private readonly string NormalDestroyVoice;
            private readonly string NormalSkillVoice;
            private readonly string EvolveAtkVoice;
            private readonly string EvolveDestroyVoice;
            private readonly string EvolveSkillVoice;

            /// <summary>
            /// Builds an all-empty voice table. Every voice property then returns an empty string,
            /// though the evolved-or-normal choice still reads CardInfo.
            /// </summary>
            public ReadOnlyVoiceInfo(IReadOnlyBattleCardInfo CardInfo)
            {
                PlayVoice = string.Empty;
                EvoVoice = string.Empty;
                NormalAtkVoice = string.Empty;
                NormalDestroyVoice = string.Empty;
                NormalSkillVoice = string.Empty;
                EvolveAtkVoice = string.Empty;
                EvolveDestroyVoice = string.Empty;
                EvolveSkillVoice = string.Empty;
                this.CardInfo = CardInfo;
            }

            /// <summary>
            /// "//"で区切られたボイス名から通常時と進化時のボイスを設定する
            /// </summary>
            public ReadOnlyVoiceInfo(string PlayVoice, string EvoVoice, string AtkVoice, string DestroyVoice, string SkillVoice, IReadOnlyBattleCardInfo CardInfo)
            {
                // Each voice string is split on "//": the first part is the normal voice and the
                // second, when present, the evolved one. Example: "a//b" gives normal "a" and
                // evolved "b", while "a" alone gives normal "a" and no evolved voice.
                string[] playVoices = PlayVoice.Split(new string[] { "//" }, StringSplitOptions.None);
                string[] evoVoices = EvoVoice.Split(new string[] { "//" }, StringSplitOptions.None);
                string[] atkVoices = AtkVoice.Split(new string[] { "//" }, StringSplitOptions.None);
                string[] destroyVoices = DestroyVoice.Split(new string[] { "//" }, StringSplitOptions.None);
                string[] skillVoices = SkillVoice.Split(new string[] { "//" }, StringSplitOptions.None);
                // Play and evolve voices keep only their first part; only attack, destroy and
                // skill voices have an evolved form.
                this.PlayVoice = playVoices[0];
                this.EvoVoice = evoVoices[0];
                NormalAtkVoice = atkVoices[0];
                NormalDestroyVoice = destroyVoices[0];
                NormalSkillVoice = skillVoices[0];
                // Whether evolved forms are read is decided by the play voice's part count; each of
                // the attack, destroy and skill strings then uses its second part only if it has one.
                if (playVoices.Length >= 2)
                {
                    EvolveAtkVoice = atkVoices.Length >= 2 ? atkVoices[1] : string.Empty;
                    EvolveDestroyVoice = destroyVoices.Length >= 2 ? destroyVoices[1] : string.Empty;
                    EvolveSkillVoice = skillVoices.Length >= 2 ? skillVoices[1] : string.Empty;
                }
                else
                {
                    EvolveAtkVoice = string.Empty;
                    EvolveDestroyVoice = string.Empty;
                    EvolveSkillVoice = string.Empty;
                }
                this.CardInfo = CardInfo;
            }

            public string PlayVoice { get; private set; }

            public string EvoVoice { get; private set; }

            public string AtkVoice
            {
                get
                {
                    // The evolved name is used only when the card is evolved and an evolved name
                    // is non-empty. In every other case the normal name is returned, so an evolved
                    // card without a second part keeps its normal attack voice.
                    if (CardInfo.IsEvolution && !string.IsNullOrEmpty(EvolveAtkVoice))
                    {
                        return EvolveAtkVoice;
                    }
                    return NormalAtkVoice;
                }
            }

            public string DestroyVoice
            {
                get
                {
                    // Same rule as AtkVoice: if the card is evolved but has no evolved destroy
                    // name, the normal destroy voice is used.
                    if (CardInfo.IsEvolution && !string.IsNullOrEmpty(EvolveDestroyVoice))
                    {
                        return EvolveDestroyVoice;
                    }
                    return NormalDestroyVoice;
                }
            }

            public string SkillVoice
            {
                get
                {
                    // Same rule as AtkVoice, applied to the skill voice.
                    if (CardInfo.IsEvolution && !string.IsNullOrEmpty(EvolveSkillVoice))
                    {
                        return EvolveSkillVoice;
                    }
                    return NormalSkillVoice;
                }
            }
        }

        public UnityEngine.Transform Transform
        {
            // Returns null instead of throwing when the card has no game object.
            get { return GameObject == null ? null : GameObject.transform; }
        }
        
        /// <summary>
        /// 攻撃に選択された、もしくは攻撃の対象に選択されたカードのペア
        /// </summary>
        public AttackSelectControl.AttackPair CurrentAttackPairCardIsInvolvedIn
        {
            // Queue.Peek throws InvalidOperationException on an empty queue, so check
            // IsCardInvolvedInAttack before reading this.
            get { return attackPairsCardIsInvolvedIn.Peek(); }
        }

        public bool IsCardInvolvedInAttack
        {
            // True while at least one attack pair is still queued for this card.
            get { return attackPairsCardIsInvolvedIn.Any(); }
        }

        /// <summary>
        /// カードの情報を取得するゲッタ
        /// </summary>
        public IReadOnlyBattleCardInfo CardInfo { get; private set; }

        /// <summary>
        /// カードのボイスに関する情報を取得するゲッタ
        /// </summary>
        public ReadOnlyVoiceInfo VoiceInfo { get; protected set; }

        /// <summary>
        /// カードのゲームオブジェクトを取得するゲッタ
        /// </summary>
        public virtual GameObject GameObject { get; protected set; }

        /// <summary>
        /// カードのラップオブジェクトを取得するゲッタ
        /// </summary>
        public GameObject CardWrapObject
        {
            // Null-safe: returns null when the game object has no CardTemplate component.
            get { return (CardTemplate == null) ? null : CardTemplate.CardWrapObjTemp; }
        }

        /// <summary>
        /// カードのテンプレート参照を取得するゲッタ
        /// </summary>
        public CardTemplate CardTemplate
        {
            // Looks up the component on every access instead of caching it, so each member that
            // goes through CardTemplate makes a GetComponent call.
            get { return GameObject.GetComponent<CardTemplate>(); }
        }

        /// <summary>
        /// レイキャストを飛ばすために必要なカードの当たり判定を取得するゲッタ
        /// </summary>
        public BoxCollider Collider
		{
			get { return CardTemplate.Collider; }
		}

        /// <summary>
        /// カードの状態に応じたアイコンアニメーションを操作するオブジェクト
        /// </summary>
        public BattleCardIconAnimations BattleCardIconAnimations { get; protected set; }
        
        /// <summary>
        /// フィールド用モデル(NormalField)の活性状態
        /// </summary>
        public bool InPlayModelActive
        {
            // The getter and setter both look up the CardObj child, then NormalField beneath it,
            // by name on every call.
            get { return GameObject.transform.FindChild("CardObj").FindChild("NormalField").gameObject.active; }
            set { GameObject.transform.FindChild("CardObj").FindChild("NormalField").gameObject.SetActive(value); }
        }

        public Func<bool> GetIsOnMove { get; protected set; }

        /// <summary>
        /// バトルカメラへの参照
        /// </summary>
        public BattleCamera m_BattleCamera { get; protected set; }
        
        /// <summary>
        /// カード演出を行う際に操作するための背景への参照
        /// </summary>
        public BackGroundBase m_BackGround { get; protected set; }

        public virtual Vector3 ForecastIconPosition
        {
            // Derived views override this; the base view reports the origin.
            get { return Vector3.zero; }
        }

        public virtual Vector3 ForecastIconScale
        {
            // Derived views override this; the base view reports unit scale.
            get { return Vector3.one; }
        }

        public virtual void InitializeVoiceInfo(int cardID)
        {
            VoiceInfo = new ReadOnlyVoiceInfo(CardInfo);
        }

        /// <summary>
        /// Animation付きオブジェクトのセットアップを行う
        /// </summary>
        /// <param name="card">BattleCardBaseのバトルカードインスタンス</param>
        public virtual void SetupIconAnimations( BattleCardBase card, SkillCollectionBase skills )
        {
            // Adds a new component on every call. Initialize must run before ReturnCard, because
            // ReturnCard calls DeleteCheck on this component.
            this.BattleCardIconAnimations = GameObject.AddComponent< BattleCardIconAnimations >();
            this.BattleCardIconAnimations.Initialize( card, skills );
        }

        /// <summary>
        /// カードの登場・スキルのSE・エフェクトを読みこませる
        /// </summary>
        /// <returns>VFXベース</returns>
        public virtual VfxBase LoadResource()
        {
            // Collects one load step per effect into a parallel player so that all of them run
            // together. Nothing is loaded until the caller runs the returned VFX.
            var resources = ParallelVfxPlayer.Create();
            var param = CardInfo.BaseParameter;
            // The summon effect is loaded only when the battle-effect preference is on.
            // UnloadResource checks the same flag before releasing it, so loads and releases stay
            // matched as long as the setting does not change in between.
            if (PlayerPrefsWrapper.GetBool(PlayerPrefsWrapper.SHOW_BATTLE_EFFECT))
            {
                var location = param.SummonEffectPath;
                var assetTypePath = Cute.Toolbox.ResourcesManager.GetAssetTypePath(
                    location, Cute.ResourcesManager.AssetLoadPathType.Effect2D, true);
                var seLocation = param.SummonSePath;
                var effect = _resourceMgr.LoadEffectBattle(assetTypePath, location, seLocation);
                resources.Register( effect );
            }
            
            // Skill effects are loaded whatever the preference. The i-th effect path is paired
            // with the i-th SkillSe entry, so both sequences must be in the same order, and
            // SkillSe must be at least as long as SkillEffectPath.
            for (var i = 0; i < param.SkillEffectPath.Count(); i++)
            {
                var location = param.SkillEffectPath.ElementAt(i);
                var effectPath = Cute.Toolbox.ResourcesManager.GetAssetTypePath(
                    location, Cute.ResourcesManager.AssetLoadPathType.Effect2D, true);
                var seLocation = param.SkillSe.ElementAt(i);
                var res = _resourceMgr.LoadEffectBattle(effectPath, location, seLocation);
                resources.Register( res );
            }
            
            return resources;
        }

        /// <summary>
        /// カードのラベルのスケールを初期値に戻す
        /// </summary>
        public virtual void ResetTemplate()
        {
            // Sets the life and attack labels back to a uniform scale of 0.07; the cost label is
            // not touched.
            CardTemplate.LifeLabelTemp.gameObject.transform.localScale = new Vector3( 0.07f, 0.07f, 0.07f );
            CardTemplate.AtkLabelTemp.gameObject.transform.localScale = new Vector3( 0.07f, 0.07f, 0.07f );
        }
        
        /// <summary>
        /// カードに任意のゲームオブジェクトがアタッチされているかを判定する
        /// </summary>
        /// <param name="objectName">アタッチされているかをを調べたいオブジェクトを識別するキー</param>
        /// <returns>true:アタッチされている,false:アタッチされていない</returns>
        public bool HasChild(string objectName)
        {
            // Only names stored by AttachChild count; reserved names do not.
            return _attachedObjectDictionary.ContainsKey(objectName);
        }

        /// <summary>
        /// アタッチされているオブジェクトを取得する
        /// </summary>
        /// <param name="objectName">取得したいオブジェクトを指定する為の名称</param>
        /// <returns>成功した場合はアタッチされているオブジェクト、失敗した場合はnull</returns>
        public GameObject GetChild(string objectName)
        {
            // The null check is needed because Dictionary.ContainsKey throws ArgumentNullException
            // for a null key.
            if (objectName != null && HasChild(objectName))
            {
                return _attachedObjectDictionary[objectName];
            }
            
            return null;
        }

        /// <summary>
        /// アタッチされているオブジェクトを保存する
        /// </summary>
        /// <param name="objectName">保存するゲームオブジェクトを判別するのに利用する名前</param>
        /// <param name="gameObject">保存するゲームオブジェクト</param>
        /// <param name="isDestoryEarlierAttached">以前アタッチ済みのオブジェクトを
        /// 新しくアタッチするオブジェクトを保存する前に破棄するか</param>
        public void AttachChild(string objectName, GameObject gameObject, bool isDestoryEarlierAttached = false)
        {
            // If an object is already stored under this name, it is either destroyed first or
            // kept. When it is kept, the new object is neither reparented nor stored.
            if (HasChild(objectName))
            {
                if (isDestoryEarlierAttached)
                {
                    DestroyChild(objectName);
                }
                else
                {
                    return;
                }
            }

            // Attaching fulfils any reservation for the same name, so the reserve list holds only
            // names that are not yet attached.
            if (HasReservedAttachChild(objectName))
            {
                _attachReserveList.Remove(objectName);
            }
            
            // Local position and scale are saved before reparenting and written back afterwards.
            // Setting transform.parent keeps world position, so without this step the object would
            // move. Example: an object at localPosition (0,1,0) is still at (0,1,0) under the wrap
            // object.
            Vector3 position = gameObject.transform.localPosition;
            Vector3 scale = gameObject.transform.localScale;
            CardTemplate template = GameObject.GetComponent<CardTemplate>();
            gameObject.transform.parent = template.CardWrapObjTemp.transform;
            gameObject.transform.localPosition = position;
            gameObject.transform.localScale = scale;

            _attachedObjectDictionary.Add(objectName, gameObject);
        }

        /// <summary>
        /// ゲームオブジェクトのアタッチ予約をする
        /// </summary>
        /// <param name="objectName">予約する名前</param>
        public void ReserveAttachChild(string objectName)
        {
            // Adding a name twice has no effect; the list holds each name at most once.
            if (!HasReservedAttachChild(objectName))
            {
                _attachReserveList.Add(objectName);
            }
        }

        /// <summary>
        /// 指定された名前のアタッチ予約がされているか
        /// </summary>
        /// <param name="objectName">指定する名前</param>
        /// <returns>true:予約されている,false:予約されていない</returns>
        public bool HasReservedAttachChild(string objectName)
        {
            // Linear search with ordinal string equality.
            return _attachReserveList.Any(c => c == objectName);
        }

        /// <summary>
        /// アタッチされたゲームオブジェクトを切り離す
        /// </summary>
        /// <param name="objectName">切り離すゲームオブジェクトの判別の為の名前</param>
        /// <returns>切り離したゲームオブジェクト</returns>
        public GameObject DetachChild(string objectName)
        {
            // Detaching also cancels a reservation, even when nothing is attached under the name.
            if (HasReservedAttachChild(objectName))
            {
                _attachReserveList.Remove(objectName);
            }
            
            if (!HasChild(objectName))
            {
                return null;
            }
            
            GameObject gameObject = _attachedObjectDictionary[objectName];
            // Moves the object to the scene root. From here on the caller owns it and this view no
            // longer tracks it.
            gameObject.transform.parent = null;
            _attachedObjectDictionary.Remove(objectName);

            return gameObject;
        }

        /// <summary>
        /// アタッチされたゲームオブジェクトを破棄する
        /// </summary>
        /// <param name="objectName">破棄するゲームオブジェクトの判別の為の名前</param>
        public void DestroyChild(string objectName)
        {
            // Goes through DetachChild, so the dictionary entry and any reservation are cleared
            // before destruction. Unknown names do nothing.
            GameObject destoryTarget = DetachChild(objectName);

            if (destoryTarget != null)
            {
                // Unity's Object.Destroy takes effect at the end of the current frame, not
                // immediately.
                GameObject.Destroy(destoryTarget);
            }
        }
        
        /// <summary>
        /// このカードに読み込ませたエフェクトの解放依頼を行う
        /// </summary>
        /// <returns>VFXベース</returns>
        public virtual VfxBase UnloadResource()
        {
            // Mirrors LoadResource: each effect loaded there has its reference count lowered by
            // one, using the same preference check and the same skill path order.
            var resources = ParallelVfxPlayer.Create();
            var param = CardInfo.BaseParameter;
            if (PlayerPrefsWrapper.GetBool(PlayerPrefsWrapper.SHOW_BATTLE_EFFECT))
            {
                var unload = _resourceMgr.DecrementEffectBattleRefCount(param.SummonEffectPath);
                resources.Register( unload );
            }
            
            for (var i = 0; i < param.SkillEffectPath.Count(); i++)
            {
                var location = param.SkillEffectPath.ElementAt(i);
                var unload = _resourceMgr.DecrementEffectBattleRefCount(location);
                resources.Register( unload );
            }

            return resources;
        }

        /// <summary>
        /// カードの動作状態によってカードプレイエフェクトをON/OFFする
        /// </summary>
        public virtual void UpdateMovability()
        {
            // The glow shows only when all three conditions hold: the card is movable, the card is
            // touchable, and arrows are not forced off.
            if (GetIsMovable() && GetIsTouchable() && !areArrowsForcedOff)
            {
                ShowCanPlayEffect();
            }
            else
            {
                HideCanPlayEffect();
            }
        }
        
        /// <summary>
        /// 手札にあるカードのエフェクトをを推奨色にする
        /// </summary>
        private void ShowCanPlayEffect()
        {
            GameObject effects = CardTemplate.FrameEffectHandCard;
            effects.SetActive(true);
            // A card whose effect condition is met glows in the additional-skill colour at full
            // playback speed. Otherwise it glows in the can-act colour at half speed.
            if (GetIsAdditionalEffectConditionFulfilled())
            {
                MotionUtils.ChangeParticleSystemColor(
                    effects,
                    Global.FRAME_COLOR_ADDITIONAL_SKILL,
                    particleSystem => particleSystem.playbackSpeed = 1.0f
                );
            }
            else
            {
                MotionUtils.ChangeParticleSystemColor(
                    effects,
                    Global.FRAME_COLOR_CAN_ACT,
                    particleSystem => particleSystem.playbackSpeed = 0.5f
                );
            }
        }
        
        public virtual void HideCanPlayEffect()
        {
            CardTemplate.FrameEffectHandCard.SetActive(false);
        }

        public virtual void ShowInPlayFrameEffect(bool enable)
        {
            // A card whose object is already gone is skipped silently.
            if (GameObject == null)
                return;

            // Fetched through the virtual GetInPlayFrameEffect, so derived views can supply a
            // different glow object.
            var inPlayFrameEffect = GetInPlayFrameEffect();

            inPlayFrameEffect.SetActive(enable);

            if (enable)
            {
                // Setting time to 0 restarts each particle system, so the selectable glow always
                // starts from its first frame.
                MotionUtils.ChangeParticleSystemColor(
                    inPlayFrameEffect,
                    Global.FRAME_COLOR_SELECTABLE,
                    particleSystem => particleSystem.time = 0f
                );
            }
        }

        public virtual void ShowInHandFrameEffect(bool enable)
        {
            if (GameObject == null)
                return;

            var inHandFrameEffect = CardTemplate.FrameEffectHandCard;

            if (enable)
            {
                inHandFrameEffect.SetActive(true);
                MotionUtils.ChangeParticleSystemColor(
                    inHandFrameEffect,
                    Global.FRAME_COLOR_SELECTABLE,
                    particleSystem => particleSystem.time = 0f
                );
            }
            else
            {
                // Turning the selectable glow off falls back to UpdateMovability. The hand glow
                // then shows the can-play colour again if the card is still playable, instead of
                // going dark.
                UpdateMovability();
            }
        }

        /// <summary>
        /// 攻撃指示後のカードのゲームオブジェクトの後始末を行う
        /// </summary>
        /// <param name="attackSelectControl">AttackSelectControlのインスタンス</param>
        /// <returns>VFXベース</returns>
        public virtual VfxBase ResetCardAfterAttack(AttackSelectControl attackSelectControl)
        {
            // The cleanup is wrapped in an instant VFX, so the queue only changes when the
            // returned VFX runs, not when this method is called.
            return InstantVfx.Create(() =>
            {
                // Dequeue throws on an empty queue, so each queued pair must be matched by exactly
                // one run of this VFX.
                attackPairsCardIsInvolvedIn.Dequeue();

                // 次の攻撃ペアが残っていたら、そのisAttackTargetReady変数をtrueにする。
                if (IsCardInvolvedInAttack)
                {
                    // Marks the next pair's target as ready, so the following attack can go ahead.
                    CurrentAttackPairCardIsInvolvedIn.isAttackTargetReady = true;
                }
                
                // The card returns to its position only after the queue is updated, so the reset
                // sees the remaining attacks.
                attackSelectControl.ResetCardPosition(this);
            });
        }

        /// <summary>
        /// カード画像メッシュのゲームオブジェクトを取得する
        /// </summary>
        /// <returns>メッシュのゲームオブジェクト</returns>
        public GameObject GetCardMeshGameObject()
        {
            // Units use their evolved or normal field mesh, and class cards use the "Class" child
            // of the wrap object. Any other card logs a message and returns null.
            if ( CardInfo.IsUnit )
            {
                if ( CardInfo.IsEvolution )
                {
                    return CardTemplate.FieldEvolMeshTemp.gameObject;
                }
                else
                {
                    return CardTemplate.FieldNormalMeshTemp.gameObject;
                }
            }

            else if ( CardInfo.IsClass )
            {
                // CardWrapObjからClassメッシュを探す
                return CardTemplate.CardWrapObjTemp.transform.FindChild( "Class" ).gameObject;
            }

            Toolbox.DebugManager.Log( "Card does not possess a mesh." );
            return null;
        }

        public virtual GameObject GetInPlayFrameEffect()
        {
            return CardTemplate.FrameEffectNormal;
        }

        public virtual void UpdateParameterView(int offence, int life, int cost, string name, bool isOnField)
        {
        }

        public virtual void UpdateOffence(int offence)
        {
            // Writes the attack value as a plain decimal string.
            CardTemplate.AtkLabelTemp.text = offence.ToString();
        }

        public virtual void UpdateLife(int life)
        {
            // Writes the life value as a plain decimal string.
            CardTemplate.LifeLabelTemp.text = life.ToString();
        }

        public virtual void UpdateCost(int cost)
        {
            CardTemplate.NormalCostLabelTemp.text = cost.ToString();
            // After the text is set, the label is disabled and enabled again in the same call,
            // which runs the component's disable and enable handlers.
            CardTemplate.NormalCostLabelTemp.enabled = false;
            CardTemplate.NormalCostLabelTemp.enabled = true;
        }

        /// <summary>
        /// カードの情報を書き換えた後に呼ぶ。
        /// アイコンアニメーションの削除チェックを行う
        /// </summary>
        public virtual void ReturnCard()
        {
            // Must follow SetupIconAnimations; otherwise BattleCardIconAnimations is still null
            // here.
            BattleCardIconAnimations.DeleteCheck();
        }

        public virtual void SetTillingAndOffset(Vector2 tilling, Vector2 offset)
        {
        }

        /// <summary>
        /// カードにボイスを再生するためのオブジェクト設定
        /// </summary>
        protected virtual void SetupVoiceObject()
        {
            // Called from the constructor, so GameObject must already be non-null.
            m_criAtomSource = GameObject.AddComponent<CriAtomSource>();
        }

        public virtual void SetVoiceFileCueName(string cueName)
        {
            // Turning off playOnStart stops the source from playing by itself. PlayVoice treats a
            // non-empty cueName as a sign that voices are set up.
            m_criAtomSource.cueName = cueName;
            m_criAtomSource.playOnStart = false;
        }

        public virtual void PlayVoice(string voiceName)
        {
            // When no cue name has been set, the call logs an error and plays nothing.
            if (string.IsNullOrEmpty(m_criAtomSource.cueName))
            {
                Toolbox.DebugManager.LogError(CardInfo.GetName() + " is not loaded voice file.");
                return;
            }

            try
            {
                // Logs the voice name with a 12-hour clock timestamp in milliseconds before
                // playing it.
                Toolbox.DebugManager.SoundLog(string.Format("{0}//【VOICE】:{1}", System.DateTime.Now.ToString("hh:mm:ss.fff"), voiceName));
                // Plays the cue named by voiceName, not the stored cueName.
                m_criAtomSource.Play(voiceName);
            }
            catch(System.Exception)
            {
                // Any playback exception is caught and logged, so a missing voice never interrupts
                // the battle flow.
                Toolbox.DebugManager.LogError("Play voice error : " + voiceName);
            }
        }

        public virtual void StopVoice()
        {
            // Stops only a source that is currently playing; in any other state the call does
            // nothing.
            if (m_criAtomSource.status == CriAtomSource.Status.Playing)
            {
                m_criAtomSource.Stop();
            }
        }

        public virtual VfxBase RecoveryInPlay()
        {
            // In-play recovery has no visual step in the base view; derived views override it.
            return NullVfx.GetInstance();
        }

        // Writes the card's current cost (and a follower's attack and life) on its template, as a card in hand shows them.
        public virtual VfxBase ShowHandCardInfo()
        {
            return InstantVfx.Create(() =>
            {
                UpdateCost(CardInfo.Cost);
                if (CardInfo.IsUnit)
                {
                    UpdateOffence(CardInfo.Atk);
                    UpdateLife(CardInfo.Life);
                }
            });
        }

        // Hides the hand number labels (cost, attack, life) while the card is shown enlarged away from the hand.
        public virtual void HideHandCardInfo()
        {
            CardTemplate.NormalCostLabelTemp.enabled = false;
            CardTemplate.NormalAtkLabelTemp.enabled = false;
            CardTemplate.NormalLifeLabelTemp.enabled = false;
        }

        public virtual VfxBase RecoveryInHand()
        {
            // Restores a hand card after recovery. All steps run in parallel, and the sequence
            // ends when the slowest one ends.
            var sequence = ParallelVfxPlayer.Create();

            // Wrapped in an instant VFX so the cost label is written when the sequence runs, not
            // when it is built.
            sequence.Register( InstantVfx.Create(() => UpdateCost(CardInfo.Cost)) );

            //　スペルチャージ中であればループ演出を開始する
            if ( CardInfo.SpellChargeCount > 0 && CardInfo.HasSpellCharge )
            {
                sequence.Register( new SpellChargeLoopStartVfx( this, () => false ) );
            }

            // Holds the sequence open until the hand frame effect's shader setup reports that it
            // has finished.
            sequence.Register( new WaitTemplateLoadFinishVfx(CardTemplate) );

            return sequence;
        }

        // テンプレートの詳細ロードが完了したかを確認するための擬似仮想エフェクト
        // テンプレートのロードの問題によりテンプレートが上手く作られないケースがあるので、
        // 対象を特定しロードが完了するまで次の処理を待つようにする
        private class WaitTemplateLoadFinishVfx : VfxBase
        {
            private readonly CardTemplate _template;
            /// <summary>
            /// Set by the completion callback passed in the constructor; until then IsEnd stays
            /// false.
            /// </summary>
            private bool _isFrameEffectEnd;

            public WaitTemplateLoadFinishVfx( CardTemplate template )
            {
                _template = template;
                // Shader setup begins as soon as the VFX is constructed, not when it is first
                // updated.
                GameMgr.GetIns().GetEffectMgrIns().SetUIParticleShader( template.FrameEffectHandCard, () => _isFrameEffectEnd = true, false, false );
                
            }

            public override bool IsEnd
            {
                get { return _isFrameEffectEnd; }
                // The empty setter makes IsEnd depend only on the completion callback.
                protected set { }
            }
        }

        protected static void SetupMaterialSelfShader( Material material )
        {
            try
            {
                // Replaces the material's shader with whatever Shader.Find returns for the same
                // shader name. If that throws, the error is only logged.
                material.shader = Shader.Find( material.shader.name );
            }
            catch
            {
                // シェーダーが当たっていない場合があるので、無視する
                Toolbox.DebugManager.Log( "No Shader Atached to this object" );
            }
        }
    }

    /// <summary>
    /// Provides one shared, lazily created scene object for cards that have no field object of
    /// their own.
    /// </summary>
    public class VirtualCardDummyGameObject
    {
        /// <summary>
        /// このゲームオブジェクトは、カードがフィールドにいないときに
        /// 参照するために使います。
        /// cardObject.GameObject.transformの使用がされるタイミングでnull参照の
        /// リスクがあったのでつくりました。
        /// </summary>
        private static GameObject m_instance;
        
        public static GameObject GetInstance()
        {
            // Unity's overloaded null comparison is true for destroyed objects, so a destroyed
            // instance is created again here.
            if (m_instance == null)
            {
                m_instance = new GameObject("DummyCardObject");
            }
            return m_instance;
        }
    }
}
