-- Дерево разделов карточки (027 aisIssoTree.MakeTree) читает из v_gr_constr_main и раздел, на вкладке которого
-- показывается группа (parent_view из 14_card), вслед за признаком конструкции (23_admin)
create or replace view v_gr_constr_main as
  select c_gr_constr, n_gr_constr, is_constr, parent_view from s_gr_constr where n_gr_constr is not null;
