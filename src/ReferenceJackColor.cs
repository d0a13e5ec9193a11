using ASL;

/// <summary>
/// Gives the colour of a jack, given directly or through one reference resolved with a null
/// sequence.
/// </summary>
public class ReferenceJackColor : Basic
{
    public Basic jackReference;

    public JackColor GetColor()
    {
        var jack = jackReference as Jack;
        if (jack != null) return jack.colorConfig.Color;

        if (jackReference as IObjectReference != null)
        {
            var resolved = (jackReference as IObjectReference).GetReference(null) as Jack;
            if (resolved != null) return resolved.colorConfig.Color;
        }

        // Reached when jackReference is neither a Jack nor a reference that resolves to a Jack.
        return JackColor.universal;
    }
}
