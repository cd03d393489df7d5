/*
 * Cycles through the cards of a selected gacha one at a time: each card fades in on the left,
 * slides to a resting spot, waits, then flies off spinning and shrinking before the next card
 * appears. The table passed to setCards maps a gacha row and slot to a one-based position in the
 * card list, with 0 ending the row. One coroutine restarts itself for each card and checks the
 * shared stop flag after its waits, while setCardIndex halts the loop and lets Update restart it
 * after one second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GachaCardMoveBase : MonoBehaviour
{
    //マジックナンバーだからとりあえず定数
    private const int CARD_SCALE = 100; //ガチャカードの大きさ
    private const int TWEEN_CARD_SCALE_MIN = 60;//ガチャカードの大きくなる処理でのMin値
    private const int TWEEN_CARD_SCALE_MAX = 90;//ガチャカードの大きくなる処理でのMAX値

    private IList<UIBase_CardManager.CardObjData> Cards;//ガチャのカードリスト
    //現在選択しているガチャのID(座標を算出するのに使用)
    private int nowSelGachaIndex;
    //現在含まれるカードのIDを算出するのに使用
    private int nowCardIndex;
    //どのガチャに何が含まれるかを判断
    private int[,] cardIndexList;

    private readonly Vector3 CARD_POSITION = new Vector3(-900f, -10f, -200f);//一枚目のカードが表示される場所

    //次処理移行までの時間
    private bool nextMove;
    private float nextMoveTimer;

  //移動を止めるための変数(次へのボタンを押したら止める)
  private bool stop;

  // Update is called once per frame
  void Update()
  {
    // Delay armed by setCardIndex; when it runs out the loop starts over on the newly chosen gacha
    // from its first card.
    if (nextMove)
    {
      nextMoveTimer -= Time.deltaTime;
      if (nextMoveTimer <= 0f)
      {
        nextMove = false;
        nextMoveTimer = 0f;
        stop = false;
        StartCoroutine(AssetBundleLoadAllStart());
      }
    }
  }

  //カード設定
  public void setCards(IList<UIBase_CardManager.CardObjData> card,int[,] cardList)
  {
    cardIndexList = cardList;
    Cards = card;
    nowCardIndex = 0;
    stop = false;
    StartCoroutine(AssetBundleLoadAllStart());
  }

  //カードをガチャの引数で選択
  public void setCardIndex(int card)
  {
    stopMove();
    offCards();

    nowSelGachaIndex = card;
    nowCardIndex = 0;

    nextMove = true;
    nextMoveTimer = 1f;
  }

  //次のガチャに移動するときの移動
  IEnumerator AssetBundleLoadAllStart()
  {
    //止まっていたら終了
    if (stop) yield break;

    //初期化（カードの位置を調整、透明度を調整等）
    int cardIndex = cardIndexList[nowSelGachaIndex, nowCardIndex] - 1;

    // Alpha 0 with zero duration hides the card at once, so its jump back to the start position is
    // not seen.
    TweenAlpha.Begin(Cards[cardIndex].CardObj, 0f, 0f);
    iTween.Stop(Cards[cardIndex].CardObj);
    offCards();

    Cards[cardIndex].CardObj.gameObject.SetActive(true);
    Cards[cardIndex].CardObj.transform.eulerAngles = new Vector3(0f, 0f, 0f);
    Cards[cardIndex].CardObj.transform.localPosition = CARD_POSITION;

    float scale = CARD_SCALE;

    Cards[cardIndex].CardObj.transform.localScale = new Vector3(scale, scale, 1.0f);

    // Short pause so the reset transform and alpha are in place before the slide and fade-in
    // begin.
    yield return new WaitForSeconds(0.01f);

    //移動
    cardIndex = cardIndexList[nowSelGachaIndex, nowCardIndex] - 1;

    // Fades in over one second while the card slides from x -900 to x -300 over 1.2 seconds.
    TweenAlpha.Begin(Cards[cardIndex].CardObj, 1.0f, 1.0f);

    //ハッシュで移動させる
    iTween.MoveTo(Cards[cardIndex].CardObj, iTween.Hash(
        "time", 1.2f,
        "x", -300,
        "islocal", true,
        "easetype", iTween.EaseType.easeInOutExpo
        ));

    yield return new WaitForSeconds(0.22f);

    if (stop) yield break;

    //何秒か止まる
    for (int i = 0; i < 8; ++i)
    {
      // The rest totals 0.22 s plus eight 0.7 s waits, 5.82 s, split up so a stop is noticed
      // within 0.7 s.
      yield return new WaitForSeconds(0.7f);

      if (stop) yield break;
    }

    //最後に飛んでいく
    cardIndex = cardIndexList[nowSelGachaIndex, nowCardIndex] - 1;

    // Flies to a random point left of the resting spot while rotating and shrinking to a random
    // scale drawn between the two scale constants.
    iTween.MoveTo(Cards[cardIndex].CardObj, iTween.Hash(
        "time", 0.5f,
        "x", Random.Range(-800, -1000),
        "y", Random.Range(-250, 250),
        "islocal", true,
        "easetype", iTween.EaseType.easeInBack
        ));

    //回転かつ縮小する
    iTween.RotateTo(Cards[cardIndex].CardObj, iTween.Hash(
        "time", 1.5f,
        "y", 180,
        "z", Random.Range(30, 15))
        );

    scale = Random.Range(TWEEN_CARD_SCALE_MIN, TWEEN_CARD_SCALE_MAX);

    iTween.ScaleTo(Cards[cardIndex].CardObj, iTween.Hash(
            "time", 0.35f,
            "x", scale,
            "y", scale,
            "islocal", true,
            "easetype", iTween.EaseType.easeInBack
            ));


    yield return new WaitForSeconds(0.8f);

    if (stop) yield break;

    //改めて表示
    nowCardIndex++;

    // A 0 entry ends the gacha's row, so the loop wraps to its first slot; a row 5, 2, 0 shows
    // list cards 4, 1, then 4 again.
    if (cardIndexList[nowSelGachaIndex, nowCardIndex] == 0)
    {
      nowCardIndex = 0;
    }

    StartCoroutine(AssetBundleLoadAllStart());
  }

  //Loop動作を止める
  public void stopMove()
  {
    stop = true;
    // Needs setCards to have run first; the current card is shrunk to zero scale so it vanishes
    // even mid-tween.
    int cardIndex = cardIndexList[nowSelGachaIndex, nowCardIndex] - 1;
    iTween.Stop(Cards[cardIndex].CardObj);
    Cards[cardIndex].CardObj.transform.localScale = new Vector3(0f, 0f, 1f);
  }

  //カード全部消す
  private void offCards()
  {
    for (int a = 0; a < Cards.Count; a++)
    {
      Cards[a].CardObj.gameObject.SetActive(false);
      iTween.Stop(Cards[a].CardObj);
    }
  }

  public void moveStart()
  {
    if (Cards != null)
    {
      // Does nothing until setCards has supplied the cards; otherwise restarts from the first slot
      // after one second.
      Invoke("CardMoveStart", 1.0f);
    }
  }

  private void CardMoveStart()
  {
    nowCardIndex = 0;

    stop = false;
    StartCoroutine(AssetBundleLoadAllStart());
  }
}
