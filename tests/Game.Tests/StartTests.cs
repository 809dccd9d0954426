using DAL;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
	public class StartTests : GameWorld
	{
		[Fact]
		public void StartAndLoad_BootLoadsTablesThenTheDefaultRoom()
		{
			GameObject boot = Boot();
			Assert.Equal("LivingRoom_Scene", SceneManager.GetActiveScene().name);
			Assert.True(boot != null && boot.GetComponent<InitController>() != null);
			Assert.True(DALPetStatus.IsLoaded());
			Assert.NotNull(DALPetItem.GetObjById("top_01"));
			Assert.NotNull(DALItemType.GetObjById("T_food"));
			Assert.Null(DALPetItem.GetObjById("nosuchitem"));
		}
	}
}
