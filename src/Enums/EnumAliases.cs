// 同一个枚举在代码里有两个名字（互相比较或赋值），这里用别名统一
global using EAllow = LORVETRO.EControl;
global using ESaveType = LORVETRO.ESavetype;
global using EResourceId = LORVETRO.EResouceId;
global using EGameVersion = LORVETRO.EVersion;
global using OpenKeyType = LORVETRO.EOpenKey;
global using EWordShowType = LORVETRO.ETextShowType;
global using EWordCloseType = LORVETRO.ETextCloseType;
global using EActor = LORVETRO.ECharacterType;
global using ETaskPreResultMurmurType = LORVETRO.EMurmurOpenType;
global using ERoleModelPosture = LORVETRO.EModelPosture;
