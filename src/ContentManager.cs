using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the shared car references and the arena sprites. Only the first instance is kept, and
/// later copies remove only their component.
/// </summary>
public class ContentManager : MonoBehaviour {

	public static ContentManager instance;

    public Transform carNew;

    public Transform carCurrent;
    
	/// <summary>
	/// The length of this array sets how many arenas ChangeItem cycles through.
	/// </summary>
	public Sprite[] arenas;

	public void Awake()
	{
		if(!instance)
		{
			instance = this;
		}
		else
		{
			Destroy(this);
		}	
	}

    //正规的自动车列表(每次增加新车和对New进行改进都要添加到这里)
    //编号0--------------------------------------------------------------------------------
    public static List<string> NamesCar
    {
        // Builds a new list on every read, so reading it inside loops allocates each time.
        get
        {
            // The index is the car id saved under "selectcar" and used in
            // "Prefabs/Vehicles/<name>". Names must match resource names exactly, and inserting or
            // reordering shifts every saved id, so append at the end. Id Count selects "NEW".
            List<string> a = new List<string>();
            a.Add("Malice"); //马莉丝
            a.Add("VAZ-2103V3"); //红星0
            a.Add("Caprise"); //卡普兰斯
            a.Add("Passied");//帕沙依得
            a.Add("Ram");//RAM 道奇背头
            a.Add("Challenger");//challenger 2017 black
            a.Add("Taxi"); //出租车
            a.Add("Police");//黑色警车
            a.Add("Lovlo");//蓝色面包车
            a.Add("Impala");//雪佛兰小钢炮
            a.Add("MiniBus");//中巴
            a.Add("MiniBus2");//中巴2
            a.Add("Tractor");//红色拖拉机
            a.Add("Truck");//绿色重型卡车
            a.Add("Bus");//公共汽车
            a.Add("SportCar 911");//911 Turbo RS
            a.Add("GAZ13");//吉斯13
            a.Add("SportCar California");//法拉利加尼福尼亚
            a.Add("SportCar R8");//奥迪R8
            a.Add("Big Truck");//超级大卡车
            a.Add("SportCar R8 Sport");
            a.Add("Military Car");//军用吉普车
            a.Add("SportCar Atlanta");//亚特兰跑车
            a.Add("SportCar Lambo");//蓝博机堡Sv
            a.Add("SportCar Camaro");//雪佛兰 大黄蜂
            a.Add("Monster Truck 1");//怪物卡车1
            a.Add("Missan GTR");//日产GTR R35
            a.Add("MacLaren F");//迈克伦F1
            a.Add("VAZ-2180 LADA Vesta");//拉达民用轿车
            a.Add("Ford F150");//福特F150皮卡车
            a.Add("Bugatti Veyron Vitesse");//布加迪威龙
            a.Add("Skoda Octavia 1997");//大众帕萨特
            a.Add("Nissan Skyline GTR Nismo 400R");//日产GTR R34
            a.Add("ZIL-130 17");//苏联  ZIL-130卡车
            a.Add("Aston Martin DB2");//阿斯顿马丁
            a.Add("Ford Focus RS");//福特的尖头汽车
            a.Add("Subaru Impreza WRX STI GDB"); //斯巴鲁 WRX STI GDB(白色) 背头赛车
            a.Add("Mitsubishi Lancer Evo");//三菱 Lancer Evo（红白） 尖头赛车
            a.Add("MINI Cooper S F56"); //MINI Cooper S F56（绿） 鲜艳色汽车
            a.Add("SportCar DC-500R");//黑色跑车 DC-500R 跑车
            a.Add("Mazda Furai 2017");//Mazda Furai 2017(玫红色)
            a.Add("Monster Truck DC-500M");//特殊赛车(比较大) DC-500M
            a.Add("UAZ-469 BOBIK");//越野车
            a.Add("Audu A3 Sportback");//夏利小车
            a.Add("Dodge Chelenger 1969H");//Dodge Chelenger 1969(黑色) 背头车
            a.Add("LaFerarri F150");//Laferrari F150(绿)
            a.Add("Benz-G55AMG");//Benz G55AMG(白色方形车，背头车的一种)
            a.Add("Kamaz 43101");//蓝色越野车


            return a;    
        }
    }

    public static List<string> NamesArena
    {
        // Also builds a new list on every read. The arena cycle in ChangeItem uses arenas.Length,
        // not this list.
        get
        {
            List<string> a = new List<string>();
            a.Add("Derby Arena #1");
            a.Add("Derby Arena #2");
            a.Add("Derby Arena #3");
            a.Add("Derby Arena #4");
            a.Add("Derby Arena #5");
            a.Add("Parking Derby Arena");


            return a;
        }
    
    }
}
