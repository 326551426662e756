/// <summary>
/// Look of the screens; the number is the index in ThemePopup's button names. DEFAULT, NORMAL and
/// NONE are other names of the basic look.
/// </summary>
public enum THEME { BASIC, XMAS, EASTER, SUMMER, VALENTINES, HALLOWEEN, NEWYEAR, DEFAULT = BASIC, NORMAL = BASIC, NONE = BASIC }
