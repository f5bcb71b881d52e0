/// <summary>
/// Units printed by NumberValue.GetValue: none, K, M, B, T, then a to z (two letters, such as
/// "aa", from 10^15 on). ImageManager keys its glyphs by these names.
/// </summary>
public enum Column
{
    none,
    K,
    M,
    B,
    T,
    a,
    b,
    c,
    d,
    e,
    f,
    g,
    h,
    i,
    j,
    k,
    l,
    m,
    n,
    o,
    p,
    q,
    r,
    s,
    t,
    u,
    v,
    w,
    x,
    y,
    z,
}
