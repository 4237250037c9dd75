using UnityEngine;

public class Group
{
    //Список блоков в группе
    public BlockStruct[] GroupBlock;
    //Связка Bl-> bl -> bl 
    public struct BlockStruct
    {
        //Блок
        public Block bBlock;
        //Его координата x
        public int bBlockX;
        //Его координата y
        public int bBlockY;
    }
    //Кол-во блоков в группе
    public int GroupBlockCount;
    //Индекс группы
    public int GroupIndx;
    //Цвет луча обводки
    public Color GroupColor;
    //Тип группы (лучи рисовать ли)
    public int GroupType;
    //Конструктор
    public Group(int GroupIndx)
    {
        GroupBlockCount = 0;
        this.GroupIndx = GroupIndx;
        // Capacity is fixed at 1000 entries. Once the count reaches 999 it stops growing, so every
        // later add rewrites the last slot.
        GroupBlock = new BlockStruct[1000];
        //Рандомим цвет для группы
        float r = Random.value;
        float g = Random.value;
        float b = Random.value;
        GroupColor = new Color(r, g, b, 1);
    }
    public void GroupAddBlock(Block bBlock)
    {
        //Присваиваем группу блоку
        bBlock.BlockGroup = GroupIndx;
        bBlock.BlockInGroup = true;
        //Добавляем блок
        GroupBlock[GroupBlockCount].bBlock = bBlock;
        //Его координату
        GroupBlock[GroupBlockCount].bBlockX = bBlock.BlockIndxX;
        GroupBlock[GroupBlockCount].bBlockY = bBlock.BlockIndxY;
        //Увеличиваем кол-во блоков в группе
        if (GroupBlockCount < GroupBlock.Length - 1)
        {
            GroupBlockCount++;
        }
    }
    //Нарисовать обводку 
    public void GroupDraw()
    {
        //Для всех блоков
        for (int b = 0; b < GroupBlockCount; b++)
        {
            //Рисуем линию к следующему блоку, если это не последний блок
            if (b + 1 < GroupBlockCount)
            {
                // Links blocks in the order they were added. A group of one block draws nothing.
                Debug.DrawLine(GroupBlock[b].bBlock.BlockPos, GroupBlock[b + 1].bBlock.BlockPos, GroupColor);
            }
        }
    }
    //Отключить блоки в группе
    public void GroupBlockOff()
    {
        //Для всех блоков
        for (int b= 0; b < GroupBlockCount; b++)
        {
            // BlockDown is set before BlockUpdate so the update sees the block as down.
            GroupBlock[b].bBlock.BlockDown = true;
            GroupBlock[b].bBlock.BlockUpdate();
            Main.gGame.ExplosionSet(GroupBlock[b].bBlock.BlockPos, 22);
        }
        // Scores 10 per block, so a group of 6 gives 60.
        Main.ScoreCount += 10 * GroupBlockCount;
    }
}
