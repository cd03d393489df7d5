/*
 * Manages the small count label shown on a field card. The show effect clamps the count to one
 * digit and either creates the label from a shared prefab or updates the existing one. The change
 * effect does the same and then plays the chant effect, and the remove effect destroys the label.
 * The label is kept on the field view, so all three share it.
 */
using Wizard.Battle.Resource;
using Wizard.Battle.View.Vfx;
using UnityEngine;

namespace Wizard.Battle.View.Vfx
{
    /// <summary>
    /// チャント数の表示演出。
    /// </summary>
    public class ShowChantCountVfx : SequentialVfxPlayer
    {
        private static readonly string ICON_PREFAB_PATH = "Prefab/CardDeco/Event_Count";

        /// <summary>
        /// 演出インスタンス生成。
        /// </summary>
        /// <param name="card">カード情報</param>
        /// <param name="count">カウント数(0~9)</param>
        /// <param name="resourceMgr">リソースアクセスインスタンス</param>
        public ShowChantCountVfx(BattleCardBase card, int count, IBattleResourceMgr resourceMgr)
        {
            var fieldView = card.BattleCardView as FieldBattleCardView;

            // Only field card views can carry the label; for any other view nothing is registered,
            // so this sequence plays nothing.
            if (fieldView == null)
            {
                Cute.Toolbox.DebugManager.LogError("BattleCardView is not FieldBattleCardView.");
                return;
            }

            // Keeps one digit: 12 becomes 9, and -1 becomes 0.
            count = Mathf.Max(count, 0);
            count = Mathf.Min(count, 9);

            if (fieldView.ChantCountIcon == null)
            {
                //Prefab読込
                Register<VfxBase>(resourceMgr.LoadShardObject(ICON_PREFAB_PATH, false));

                Register<InstantVfx>(new InstantVfx(() =>
                {
                    // Checked again at play time, because another queued effect on the same card
                    // may have created the label after this sequence was built.
                    if (fieldView.ChantCountIcon == null)
                    {
                        var cardTemplate = card.BattleCardView.GameObject.GetComponent<CardTemplate>();

                        //Prefab生成
                        GameObject goDummyObjCountIcon = resourceMgr.InstantiateSharedObject(ICON_PREFAB_PATH);
                        goDummyObjCountIcon.SetActive(true);
                        goDummyObjCountIcon.transform.parent = cardTemplate.CardWrapObjTemp.transform;
                        // Fixed offset on the card wrap template, placing the label at the same
                        // spot on every card, just in front of it in z.
                        goDummyObjCountIcon.transform.localPosition = new Vector3(21.5f, -20, -0.1f);
                        goDummyObjCountIcon.transform.localScale = new Vector3(1, 1, 1);
                        goDummyObjCountIcon.transform.localRotation = Quaternion.Euler(0, 0, 0);

                        goDummyObjCountIcon.GetComponent<UILabel>().text = count.ToString();

                        // Stored on the view so later show, change and remove effects find it.
                        fieldView.ChantCountIcon = goDummyObjCountIcon;
                    }
                    else
                    {
                        GameObject goDummyObjCountIcon = fieldView.ChantCountIcon;

                        goDummyObjCountIcon.GetComponent<UILabel>().text = count.ToString();
                    }
                }));
            }
            else
            {
                Register<InstantVfx>(new InstantVfx(() =>
                {
                    GameObject goDummyObjCountIcon = fieldView.ChantCountIcon;
                    if (goDummyObjCountIcon == null)
                    {
                        return;
                    }

                    goDummyObjCountIcon.GetComponent<UILabel>().text = count.ToString();
                }));
            }
        }
    }

    /// <summary>
    /// このターンに発動したチャント数の変更時演出。
    /// </summary>
    public class ChangeChantCountVfx : ShowChantCountVfx
    {
        /// <summary>
        /// 演出インスタンス生成。
        /// </summary>
        /// <param name="card">カード情報</param>
        /// <param name="count">カウント数(0~9)</param>
        /// <param name="resourceMgr">リソースアクセスインスタンス</param>
        public ChangeChantCountVfx(BattleCardBase card, int count, IBattleResourceMgr resourceMgr)
            : base(card, count, resourceMgr)
        {
            // Appended after the base steps, so the chant effect plays once the label shows the
            // new count; it is registered even when the base found no field view.
            Register<LoadAndPlayEffectVfx>(new LoadAndPlayEffectVfx("stt_act_chant_1", "se_stt_act_chant_1", card.BattleCardView.Transform, 0f));
        }
    }

    /// <summary>
    /// チャント数の削除。
    /// </summary>
    public class RemoveChantCountVfx : VfxBase
    {
        public FieldBattleCardView m_fieldView;

        /// <summary>
        /// インスタンス生成。
        /// </summary>
        /// <param name="cardView">カードビュー</param>
        public RemoveChantCountVfx(BattleCardView cardView)
        {
            m_fieldView = cardView as FieldBattleCardView;
        }

        /// <summary>
        /// 演出開始。
        /// </summary>
        public override void Play()
        {
            // With no field view or no label there is nothing to remove, and the effect simply
            // ends.
            if (m_fieldView == null || m_fieldView.ChantCountIcon == null)
            {
                IsEnd = true;
                return;
            }

            Object.Destroy(m_fieldView.ChantCountIcon);
            // Cleared so the next show effect builds a new label instead of using the destroyed
            // object.
            m_fieldView.ChantCountIcon = null;

            IsEnd = true;
        }
    }
}
