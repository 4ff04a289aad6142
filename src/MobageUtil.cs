using calvonor;



/// <summary>
/// Empty configuration type with no members; MobageUtil is a singleton through SingletonMono.
/// </summary>
public class MobageConfig {

}

/// <summary>
/// Mobageユーティリティ
/// </summary>
public class MobageUtil : SingletonMono<MobageUtil> {


}
