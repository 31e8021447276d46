/// <summary>
/// Names the sound effects, from the button click through nine combine effects to the game-over,
/// merge, coin and clear sounds.
/// </summary>
public enum SoundEffectList
{
    buttonOnClick,
    efx_combine_1,
    efx_combine_2,
    efx_combine_3,
    efx_combine_4,
    efx_combine_5,
    efx_combine_6,
    efx_combine_7,
    efx_combine_8,
    efx_combine_9,
    gameOver,
    merger,
    noMerger,
    firstOnClick,
    universalSound,
    getCoin,
    goodJob,
    destroyStar,
    clear_10,
    clear_11,
    clear_12
}
