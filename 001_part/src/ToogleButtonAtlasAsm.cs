/*
 * Exposes four static string properties whose values equal their own names, plus a
 * semicolon-separated listing of those names headed by the atlas class name; warning CS1591 for
 * missing XML comments is suppressed around both classes.
 */
#pragma warning disable 1591

public class ToogleButtonAtlas {
    
    public ToogleButtonAtlas() {
    }
    
    public static string IndicatorOff {
        get {
            return "IndicatorOff";
        }
    }
    
    public static string IndicatorOn {
        get {
            return "IndicatorOn";
        }
    }
    
    public static string ToogleBtnOff {
        get {
            return "ToogleBtnOff";
        }
    }
    
    public static string ToogleBtnOn {
        get {
            return "ToogleBtnOn";
        }
    }
}

public class AtlasAssemblyData {
    
    public AtlasAssemblyData() {
    }
    
    public static string Data {
        get {
            // Splitting on ';' gives five entries: the atlas class name first, then the four
            // property values in declaration order.
            return "ToogleButtonAtlas;IndicatorOff;IndicatorOn;ToogleBtnOff;ToogleBtnOn";
        }
    }
}
#pragma warning restore 1591
