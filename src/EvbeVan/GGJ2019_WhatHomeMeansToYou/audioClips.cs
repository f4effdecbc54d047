namespace EvbeVan.GGJ2019_WhatHomeMeansToYou
{
    /// <summary>
    /// GameController holds one AudioClip per value, in this order.
    /// </summary>
    public enum audioClips
    {
        /// <summary>
        /// Values double as clip indexes, so inserting or reordering one shifts every clip after
        /// it.
        /// </summary>
        mus_Prologue,
        mus_Memories,
        mus_Climax,
        snd_type1,
        snd_type2,
        snd_type3,
        snd_uiHit,
        snd_websiteStart,
        snd_GlitchTransition,
        snd_heartGet,
        snd_gunReady,
        snd_gunFire,
        snd_ghostGlimpse,
        snd_moneyFirework1,
        snd_moneyFirework2,
        snd_moneyFirework3,
        snd_endExplosion,
        snd_endShutter,
        snd_cantMoveMaze,
        snd_finalExplosion,
        snd_screenDead,
        snd_screenBlueScreen
    }
}
