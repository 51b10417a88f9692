using UnityEngine;

public static class TransformExtensions
{
	/// <summary>
	/// Transform,Vector2を指定すると、対象をオブジェクトから見た時のZ軸の回転度を取得する。
	/// </summary>
	/// <param name="self"></param>
	/// <param name="target"></param>
	public static void LookAt2D(this Transform self, Transform target, Vector2 forward)
	{
		self.LookAt2D(target.position, forward);
	}

	/// <summary>
	/// 対象の座標、オブジェクトの向きを指定すると、対象をオブジェクトから見た時のZ軸の回転度を取得する。
	/// </summary>
	/// <param name="self"></param>
	/// <param name="target"></param>
	/// <param name="forward">オブジェクトの正面方向</param>
	public static void LookAt2D(this Transform self, Vector3 target, Vector2 forward)
	{
		float diff = GetForwardDiffPoint(forward);

		Vector3 v = target - self.position;
		float angle = Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg;
		self.rotation = Quaternion.AngleAxis(angle - diff, Vector3.forward);
	}

	/// <summary>
	/// 正面が指定の向きの場合に、どれだけ補正が必要かを取得する
	/// </summary>
	private static float GetForwardDiffPoint(Vector2 forward)
	{
		// 正面が上の場合
		if(forward.Equals(Vector2.up))
		{
			return 90f;
		}

		// 正面が右の場合
		if(forward.Equals(Vector2.right))
		{
			return 0f;
		}

		// どの当てはまらない場合
		return 0f;
	}
}
