/// <summary>
/// Produces the effect one unit applies to another.
/// </summary>
public interface IUnitEffect
{
    UnitEffect GetEffect(Unit UnitAppliedEffect, Unit UnitInEffect);
}
