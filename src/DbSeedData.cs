/*
 * Plain record of a seed entity id and count, the input that SeedHolder consumes.
 */
using UnityEngine;

public class DbSeedData
{
    public int seed_entity_id;
    public int count;
}
