/// <summary>
/// 不需要常驻场景的特效，需要进场景的时候自动载入的。在ParticleManager的inKeyResourceName函数中载入即可。
/// </summary>
public enum ParticleType
{
    /// <summary>
    /// Playground上金币飞到右上角的时候，经过的路径上的金粉效果
    /// </summary>
    fx_jinbi_trail,

    /// <summary>
    /// No explicit values; inserting a member renumbers those after it.
    /// </summary>
    fx_jinbi_hit,
    fx_start,
    fx_lock, 
    
    /// <summary>
    /// 玩家在蝴蝶解锁的释放出的金币周围的闪光效果
    /// </summary>
    fx_jinbi_glow,
}
