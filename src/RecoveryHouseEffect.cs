/*
 * Adds no members to EffectBase; HouseEffectPlayer refers to it by this type.
 */
using UnityEngine;

public class RecoveryHouseEffect : EffectBase {

}
