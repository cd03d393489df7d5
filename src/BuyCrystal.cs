/*
 * Click handler passing true to UIManager's creatBuyCrysytal.
 */
using UnityEngine;

public class BuyCrystal : MonoBehaviour
{
    public void OnClickCredit()
    {
        UIManager.GetInstance().creatBuyCrysytal(true);
    }
}
