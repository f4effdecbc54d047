namespace EvbeVan.GGJ2019_WhatHomeMeansToYou
{
    /// <summary>
    /// In panel order: PanelController indexes its list of panels with these values.
    /// </summary>
    public enum Panels
    {
        Prologue,
        Homepage,
        SuperText,
        WhatIsHome,
        SuperText_Post,
        BossBattle,
        Epilogue
    }
}
