/*
 * Value edit actions numbered 0 to 7 from ReplaceValue to PriceRoundNine; ReplaceValue, at 0, is
 * the default value.
 */
namespace rensatro.Models.Helper
{
    public enum ValueReplaceActionType
    {
        ReplaceValue,
        KeepAndAddNew,
        KeepAndMultiplyNew,
        KeepAndDivideNew,
        SearchReplace,
        RemoveValue,
        MathRound,
        PriceRoundNine,

    }

}
