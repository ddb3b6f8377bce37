// This enum allow to use numerical IDs instead pure strings
// but check values in this enum and in your scenes, because with ID value it's easy to 
// open wrong scene! If you change scene name or ID you must update both side: for enum value and scene name
public enum AppScenes {
    Scene_Main = 0,
    /// <summary>
    /// Implicitly 1; reordering members shifts the IDs.
    /// </summary>
    Scene_Play,
}
