/*
 * Holds empty Start and Update methods, so the component runs no logic.
 */
using UnityEngine;

public class RankingBanner : MonoBehaviour
{
    #region Unity Method

    void Start()
    {
    }   // Start

    void Update()
    {
    }   // Update

    #endregion Unity Method
} // RankingBanner
