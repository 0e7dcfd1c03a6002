/// <summary>
/// tk2dSpriteの拡張メソッド
/// </summary>
public static class tk2dSpriteExtension
{
	// 表示中のスプライト名
	public static string GetTextureName( this tk2dSprite _sprite )
	{
		return _sprite.spriteName;
	}
}
