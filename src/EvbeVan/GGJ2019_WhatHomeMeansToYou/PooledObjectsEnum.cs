namespace EvbeVan.GGJ2019_WhatHomeMeansToYou
{
    /// <summary>
    /// ObjectPooler holds one prefab per value, in this order.
    /// </summary>
    public enum PooledObjectsEnum
    {
        MazeWall,
        unlitPerson,
        handHeart,
        money,
        moneyGreen,
        moneyRed,
        SmileExplosion,
        HugeExplosion,
        SmallExplosion,
        PersonLitFx,
        HeartFx
    }
}
