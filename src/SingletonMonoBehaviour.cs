using UnityEngine;

/// <summary>
/// MonoBehaviorを継承したシングルトン
/// 継承する際は
/// public class ClassName : SingletonMonoBehaviour<ClassName> {...}
/// で継承してください
/// 使用するときにInstanceを先頭につける
/// ClassName.Instance.Action();
/// で使用可能
/// </summary>
public class SingletonMonoBehaviour <T> : MonoBehaviour where T : SingletonMonoBehaviour<T>
{
	// インスタンス
	protected static T instance;

	/// <summary>
	/// インスタンスを返す。
	/// 生成されていない場合は、シーン内からさがす。
	/// </summary>
	public static T Instance
	{
		get
		{
			if(instance == null)
			{
				// Finds an instance placed in the scene; when none exists it logs a warning and
				// returns null.
				instance = (T)FindObjectOfType(typeof(T));
				
				if (instance == null)
				{
					Debug.LogWarning(typeof(T) + "is nothing");
				}
			}
			
			return instance;
		}
	}
	
	// SceneにSingletonを置いた際に初めて処理される
	// インスタンスがない場合はシーン内のインスタンスを引き継ぐ
	protected void Awake()
	{
		CheckInstance();
	}
	
	/// <summary>
	/// Instanceが存在するかどうかを確認し、複数あった場合は削除する
	/// 初期化処理などを行う場合は、派生クラスのAwake内でこの関数を呼び出して初めて確実にインスタンスチェックを行うことができます。
	/// </summary>
	protected bool CheckInstance()
	{
		if(instance == null)
		{
			instance = (T)this;
			return true;
		}
		else if(Instance == this)
		{
			return true;
		}
		
        // Destroys only this component, not its GameObject, so other components on a duplicate
        // stay alive.
        Destroy(this);

		return false;
	}
}
