// Stand-in for the Microsoft C++ standard library types that the decompiled native half names
// (MSVC's 32-bit std::string, vector, list and hash-map internals). They are opaque native
// structs: only the ones that the code steps as typed pointers carry their real 32-bit size.
using System.Runtime.InteropServices;

namespace std
{
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct @string { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct ya { }
    // Vector iterators passed by value (one 4-byte element pointer).
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct rn { } [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct ro { } [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct rp { } [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct rq { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct rr { } [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct rs { } [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct rt { } [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct ru { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct rv { } [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct rw { } [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct rx { } [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct ry { }
    internal struct gl { internal struct _Bxty { } }
    internal struct _Container_base0 { } internal struct _Ignore { } internal struct _Nonscalar_ptr_iterator_tag { } internal struct aad { } internal struct aae { } internal struct aaf { } internal struct aai { } internal struct aak { }
    internal struct aal { } internal struct aam { } internal struct aan { } internal struct aao { } internal struct aar { } internal struct aas { } internal struct act { } internal struct acu { }
    internal struct acv { } internal struct afj { } internal struct afk { } internal struct afl { } internal struct afn { } internal struct afo { } internal struct afp { } internal struct afr { }
    internal struct afs { } internal struct aft { } internal struct afv { } internal struct afw { } internal struct afx { } internal struct afz { } internal struct aga { } internal struct agb { }
    internal struct agd { } internal struct age { } internal struct agf { } internal struct agh { } internal struct agi { } internal struct agj { } internal struct agl { } internal struct agm { }
    internal struct agn { } internal struct agp { } internal struct agq { } internal struct agr { } internal struct agt { } internal struct agu { } internal struct agv { } internal struct agx { }
    internal struct agy { } internal struct agz { } internal struct ahb { } internal struct ahc { } internal struct ahd { } internal struct ahf { } internal struct ahg { } internal struct ahh { }
    internal struct ahk { } internal struct ahl { } internal struct aho { } internal struct ahp { } internal struct ahq { } internal struct ahr { } internal struct ahs { } internal struct ahz { }
    internal struct aia { } internal struct aib { } internal struct aic { } internal struct aid { } internal struct aie { } internal struct aif { } internal struct aig { } internal struct aih { }
    internal struct aii { } internal struct aij { } internal struct aik { } internal struct ail { } internal struct aim { } internal struct ain { } internal struct ajc { } internal struct ajj { }
    internal struct ajn { } internal struct ajt { } internal struct alf { } internal struct alh { } internal struct ali { } internal struct alj { } internal struct alk { } internal struct alo { }
    internal struct alp { } internal struct alq { } internal struct alr { } internal struct alv { } internal struct alw { } internal struct alx { } internal struct aly { } internal struct amc { }
    internal struct amd { } internal struct ame { } internal struct amf { } internal struct amj { } internal struct amk { } internal struct aml { } internal struct amm { } internal struct amq { }
    internal struct amr { } internal struct ams { } internal struct amt { } internal struct amx { } internal struct amy { } internal struct amz { } internal struct ana { } internal struct anf { }
    internal struct ang { } internal struct anh { } internal struct ani { } internal struct anm { } internal struct ann { } internal struct ano { } internal struct anp { } internal struct ant { }
    internal struct anu { } internal struct anv { } internal struct anw { } internal struct aoa { } internal struct aob { } internal struct aoc { } internal struct aod { } internal struct aoh { }
    internal struct aoi { } internal struct aoj { } internal struct aok { } internal struct aoo { } internal struct aoq { } internal struct aor { } internal struct aov { } internal struct aox { }
    internal struct aoy { } internal struct apc { } internal struct apd { } internal struct ape { } internal struct apf { } internal struct api { } internal struct aqd { } internal struct aqf { }
    internal struct aqi { } internal struct aql { } internal struct aqo { } internal struct aqr { } internal struct aqu { } internal struct aqx { } internal struct ara { } internal struct ard { }
    internal struct arg { } internal struct arj { } internal struct arm { } internal struct arp { } internal struct art { } internal struct arw { } internal struct arz { } internal struct asc { }
    internal struct asf { } internal struct asi { } internal struct asl { } internal struct aso { } internal struct asr { } internal struct asu { } internal struct asx { } internal struct ata { }
    internal struct atd { } internal struct atg { } internal struct ati { } internal struct atj { } internal struct atm { } internal struct ato { } internal struct atp { } internal struct atz { }
    internal struct auc { } internal struct awr { } internal struct aws { } internal struct awt { } internal struct awu { } internal struct awv { } internal struct aww { } internal struct awx { }
    internal struct awy { } internal struct awz { } internal struct axa { } internal struct axb { } internal struct axc { } internal struct axd { } internal struct axe { } internal struct axf { }
    internal struct axg { } internal struct axh { } internal struct axi { } internal struct axj { } internal struct axk { } internal struct axl { } internal struct axm { } internal struct axn { }
    internal struct axo { } internal struct axp { } internal struct axq { } internal struct axr { } internal struct axs { } internal struct axt { } internal struct axu { } internal struct axv { }
    internal struct axw { } internal struct axx { } internal struct axy { } internal struct axz { } internal struct ayb { } internal struct aye { } internal struct ayh { } internal struct ayk { }
    internal struct ayo { } internal struct ayp { } internal struct ayq { } internal struct ayr { } internal struct ays { } internal struct ayt { } internal struct ayu { } internal struct ayv { }
    internal struct ayw { } internal struct ayx { } internal struct ayy { } internal struct ayz { } internal struct aza { } internal struct azb { } internal struct azc { } internal struct baw { }
    internal struct bay { } internal struct bba { } internal struct bbc { } internal struct bbe { } internal struct bbg { } internal struct bbi { } internal struct bbk { } internal struct bbm { }
    /// <summary>
    /// wstring has no explicit size, so it takes the one byte of an empty C# struct, unlike the 24
    /// bytes of the 32-bit MSVC std::wstring; pointer steps over it would advance one byte per
    /// element.
    /// </summary>
    internal struct bbo { } internal struct bbq { } internal struct bbs { } internal struct bbu { } internal struct bbw { } internal struct bby { } internal struct wstring { } internal struct fg { }
    internal struct gg { } internal struct gh { } internal struct go { } internal struct gp { } internal struct gq { } internal struct jo { } internal struct qr { } internal struct qt { }
    internal struct qv { } internal struct qw { } internal struct qx { } internal struct qy { } internal struct qz { } internal struct ra { } internal struct rb { } internal struct rc { }
    internal struct rd { } internal struct re { } internal struct rf { } internal struct rg { } internal struct rh { } internal struct ri { } internal struct rj { } internal struct rk { }
    internal struct rl { } internal struct rm { } internal struct sc { } internal struct sd { }
    internal struct se { } internal struct sf { } internal struct sg { } internal struct sh { } internal struct si { } internal struct sj { } internal struct sk { } internal struct sl { }
    internal struct sm { } internal struct sn { } internal struct so { } internal struct sp { } internal struct sq { } internal struct su { } internal struct sv { } internal struct sw { }
    internal struct sx { } internal struct sy { } internal struct sz { } internal struct ta { } internal struct tb { } internal struct tc { } internal struct td { } internal struct te { }
    internal struct tf { } internal struct tg { } internal struct th { } internal struct ti { } internal struct wo { } internal struct xb { } internal struct xc { } internal struct yb { }
    internal struct yc { } internal struct yf { } internal struct yi { } internal struct zb { } internal struct zc { } internal struct zd { } internal struct ze { } internal struct zf { }
    internal struct zg { } internal struct zh { } internal struct zp { } internal struct zq { }
}
