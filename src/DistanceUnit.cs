/// <summary>
/// Scene-exposed spatial units used for measuring (most) distances.
/// </summary>
public enum DistanceUnit
{
    /// <summary>
    /// Measures distance in pixels.
    /// </summary>
    Pixels = 0,
    
    /// <summary>
    /// Measures distance in inches.
    /// Due to lack of good HW enumeration on Android, this is only an estimate derived from Pixels but adjusted by LandMass DPI.
    /// This is probably a product level constant by now (at least until we have a good estimator patch) so we use "soft" threshold limits.
    /// </summary>
    Inches = 1,
    
    /// <summary>
    /// Measures distance in centimeters.
    /// Due to lack of good HW enumeration on Android, this is only an estimate derived from Pixels but adjusted by LandMass DPI.
    /// This is probably a product level constant by now (at least until we have a good estimator patch) so we use "soft" threshold limits.
    /// </summary>
    Centimeters = 2
}
