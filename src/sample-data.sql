-- A few dictionary rows, two rules and the user admin with every right of the module.
INSERT INTO customer VALUES ('C001', '北京西单店'), ('C002', '上海南京路店'), ('C003', '广州天河店');
INSERT INTO dictbrand VALUES ('TV'), ('TZ');
INSERT INTO dictcategory VALUES ('T恤'), ('裤子');
INSERT INTO dictsize VALUES ('上衣', 'S', 'S1'), ('上衣', 'M', 'S2'), ('上衣', 'L', 'S3'), ('上衣', 'XL', 'S4'),
  ('裤码', '28', 'S1'), ('裤码', '29', 'S2'), ('裤码', '30', 'S3');
INSERT INTO sortingbypartrulesdetail ("Customer_ID", "Brand", "Category", "Size_Class", "S1", "S2", "S3", "S4")
  VALUES ('C001', 'TV', 'T恤', '上衣', 1, 2, 0, 1), ('C002', 'TZ', '裤子', '裤码', 3, 0, 2, 0);
INSERT INTO userright VALUES ('admin', 'SortingByPartRulesDetail', 'Modify'), ('admin', 'SortingByPartRulesDetail', 'AddNew'),
  ('admin', 'SortingByPartRulesDetail', 'Export');
